/*
 * Maps Revit category names to IFC entity names held as strings. The constructor builds the table
 * for each instance, and GetIFCName looks up a category, returning "IfcBuildingElementProxy" for
 * any name not in the table. Several categories share one IFC name; for example "Curtain Panels",
 * "Curtain Systems" and "Curtain Wall Mullions" all map to "IfcCurtainWall".
 */
#region Namespaces
using System.Collections.Generic;
#endregion

namespace LorviVia.BIMReview.Revit2013Addin
{
    public class RevitToIFC
    {
        /// <summary>
        /// Keys are Revit category names, matched exactly and case-sensitively; values are returned
        /// exactly as written, capitalisation included.
        /// </summary>
        private Dictionary<string, string> revittoifc;

        public RevitToIFC()
        {
            revittoifc = new Dictionary<string, string>();

            // Add throws on a repeated key, so each category name here must appear only once or
            // the constructor fails.
            revittoifc.Add("Assemblies", "IfcElementAssembly");
            revittoifc.Add("Cable Tray Fittings", "IfcCableCarrierFittingType");
            revittoifc.Add("Cable Trays", "IFCCableCarrierSegment");
            revittoifc.Add("Casework", "IfcFurniture");
            revittoifc.Add("Ceilings", "IfcCovering");
            revittoifc.Add("Columns", "IfcColumn");
            revittoifc.Add("Conduit Fittings", "IFCCableCarrierFitting");
            revittoifc.Add("Conduits", "IFCCableCarrierSegment");
            revittoifc.Add("Curtain Panels", "IfcCurtainWall");
            revittoifc.Add("Curtain Systems", "IfcCurtainWall");
            revittoifc.Add("Curtain Wall Mullions", "IfcCurtainWall");
            revittoifc.Add("Detail Items", "IfcAnnotation");
            revittoifc.Add("Doors", "IfcDoor");
            // Entries that map to IfcBuildingElementProxy give the same result as leaving the
            // category out, since that is also the fallback.
            revittoifc.Add("Duct Accessories", "IfcBuildingElementProxy");
            revittoifc.Add("Duct Fittings", "IfcDuctFitting");
            revittoifc.Add("Duct Insulations", "IfcCovering");
            revittoifc.Add("Duct Linings", "IfcCovering");
            revittoifc.Add("Duct Placeholders", "IfcDuctSegment");
            revittoifc.Add("Ducts", "IfcDuctSegment");
            revittoifc.Add("Electrical Equipment", "IfcBuildingElementProxy");
            revittoifc.Add("Electical Fixtures", "IfcBuildingElementProxy");
            revittoifc.Add("Filled Region", "IfcAnnotation");
            revittoifc.Add("Fire Alarm Device", "IfcBuildingElementProxy");
            revittoifc.Add("Flex Ducts", "IfcDuctSegment");
            revittoifc.Add("Flex Pipes", "IfcPipeSegment");
            revittoifc.Add("Floors", "IfcSlab");
            revittoifc.Add("Furniture", "IfcFurniture");
            revittoifc.Add("Furniture Systems", "IfcSystemFurnitureElement");
            revittoifc.Add("Levels", "IfcBuildingStorey");
            revittoifc.Add("Lighting Devices", "IfcBuildingElementProxy");
            revittoifc.Add("Lighting Fixtures", "IfcLightFixtureType");
            revittoifc.Add("Lines", "IfcAnnotation");
            revittoifc.Add("Mechanical Equipment", "IfcBuildingElementProxy");
            revittoifc.Add("Nurse Call Devices", "IfcSwitchingDeviceType");
            revittoifc.Add("Parts", "IfcBuildingElementPart");
            revittoifc.Add("Pipe Accessories", "IfcValveType");
            revittoifc.Add("Pipe Fittings", "IfcPipeFitting");
            revittoifc.Add("Pipe Insulations", "IfcCovering");
            revittoifc.Add("Pipe Placeholders", "IfcPipeSegment");
            revittoifc.Add("Pipes", "IfcPipeSegment");
            revittoifc.Add("Plumbing Fixtures", "IfcFlowTerminal");
            revittoifc.Add("Railings", "IfcRailing");
            revittoifc.Add("Ramps", "IfcRamp");
            revittoifc.Add("Roofs", "IfcRoof");
            revittoifc.Add("Rooms", "IfcSpace");
            revittoifc.Add("Ruled Curtain System", "IfcCurtainWall");
            revittoifc.Add("Site", "IfcSite");
            revittoifc.Add("Specialty Equipment", "IfcBuildingElementProxy");
            revittoifc.Add("Sprinklers", "IfcFireSuppressionTerminalType");
            revittoifc.Add("Stairs", "IfcStair");
            revittoifc.Add("Structural Columns", "IfcColumn");
            revittoifc.Add("Structural Foundations", "IfcFooting");
            revittoifc.Add("Structural Rebar", "IfcReinforcingMesh");
            revittoifc.Add("Walls", "IfcWall");
            revittoifc.Add("Windows", "IfcWindow");
        }

        /// <summary>
        /// For example, "Walls" returns "IfcWall", while "walls" or "Generic Models" return
        /// "IfcBuildingElementProxy"; a null argument makes ContainsKey throw.
        /// </summary>
        public string GetIFCName(string RevitCat)
        {
            if (revittoifc.ContainsKey(RevitCat))
            {
                return revittoifc[RevitCat];
            }
            return "IfcBuildingElementProxy";
        }
    }
}
