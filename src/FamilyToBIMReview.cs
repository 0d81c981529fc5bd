/*
 * Keeps a table that maps Revit family names to BIM review item names and parent categories, along
 * with a sorted list of allowed review type names. Entries come in through AddItem, either
 * directly or while ReadFromFile walks an XML file. SaveToFile writes the same element names back
 * out, so a saved file reloads into the same table. ConvertRevitFamilyToBIMReview turns a family
 * name into its review name and falls back to "General Item", which is itself one of the listed
 * types. The table is keyed by the exact family name string, so a family has at most one entry.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
#endregion

namespace LorviVia.BIMReview.Revit2013Addin
{
    public class FamilyToBIMReview
    {
        /// <summary>
        /// Keyed by Revit family name using the dictionary's default case-sensitive comparer, so
        /// "Door" and "door" would be separate entries.
        /// </summary>
        private Dictionary<string, FamilyItem> items;
        /// <summary>
        /// Allowed review type names, filled and sorted by CreateLorviViaObjectModelTypesList; the
        /// constructor calls that method, so the field is set once an instance exists.
        /// </summary>
        private List<string> acecadobjectmodeltypes;

        public FamilyToBIMReview()
        {
            // The family table starts empty; only the type list is populated during construction.
            items = new Dictionary<string, FamilyItem>();
            CreateLorviViaObjectModelTypesList();
        }

        /// <summary>
        /// Returns the live list rather than a copy, so a caller that adds to or sorts it changes
        /// what this instance holds. A later call to CreateLorviViaObjectModelTypesList assigns a
        /// new list, and earlier callers keep the old one.
        /// </summary>
        public List<string> LorviViaTypesList
        { get { return acecadobjectmodeltypes; } }

        public List<FamilyItem> GetFamilies()
        {
            // Builds a new list on each call, in the dictionary's enumeration order, so adding to
            // or removing from the result leaves the table unchanged.
            return (from i in items.Values select i).ToList();
        }

        /// <summary>
        /// Replaces the type list with a fresh one holding the architectural, structural, HVAC,
        /// duct, pipework, electrical, mechanical, building-services and general names below, then
        /// sorts it.
        /// </summary>
        public void CreateLorviViaObjectModelTypesList()
        {
            acecadobjectmodeltypes = new List<string>();

            acecadobjectmodeltypes.Add("Architectural Item");
            acecadobjectmodeltypes.Add("Architectural Assembly");
            acecadobjectmodeltypes.Add("Chimney");
            acecadobjectmodeltypes.Add("CurtainWall");
            acecadobjectmodeltypes.Add("Door");
            acecadobjectmodeltypes.Add("Gate");
            acecadobjectmodeltypes.Add("Railing");
            acecadobjectmodeltypes.Add("Ramp");
            acecadobjectmodeltypes.Add("Ramp Flight");
            acecadobjectmodeltypes.Add("Roof");
            acecadobjectmodeltypes.Add("Shading Device");
            acecadobjectmodeltypes.Add("Slab");
            acecadobjectmodeltypes.Add("Stair");
            acecadobjectmodeltypes.Add("Stair Flight");
            acecadobjectmodeltypes.Add("Wall");
            acecadobjectmodeltypes.Add("Window");

            acecadobjectmodeltypes.Add("Structural Item");
            acecadobjectmodeltypes.Add("Structural Assembly");
            acecadobjectmodeltypes.Add("Beam");
            acecadobjectmodeltypes.Add("Beam Fitting");
            acecadobjectmodeltypes.Add("Bolt");
            acecadobjectmodeltypes.Add("Washer");
            acecadobjectmodeltypes.Add("Nut");
            acecadobjectmodeltypes.Add("Beam Plate");
            acecadobjectmodeltypes.Add("Weld");
            acecadobjectmodeltypes.Add("Footing");
            acecadobjectmodeltypes.Add("Pile");
            acecadobjectmodeltypes.Add("Plate");
            acecadobjectmodeltypes.Add("Rebar");
            acecadobjectmodeltypes.Add("Reinforcing Mesh");
            acecadobjectmodeltypes.Add("Tendon");
            acecadobjectmodeltypes.Add("Tendon Anchor");

            acecadobjectmodeltypes.Add("HVAC Item");
            acecadobjectmodeltypes.Add("Air Conditioning Unit");
            acecadobjectmodeltypes.Add("Air Handling Unit");
            acecadobjectmodeltypes.Add("Air Terminal");
            acecadobjectmodeltypes.Add("Air Terminal Box");
            acecadobjectmodeltypes.Add("Air To Air Heat Recovery Unit");
            acecadobjectmodeltypes.Add("Boiler");
            acecadobjectmodeltypes.Add("Burner");
            acecadobjectmodeltypes.Add("Chiller");
            acecadobjectmodeltypes.Add("Coil");
            acecadobjectmodeltypes.Add("Compressor");
            acecadobjectmodeltypes.Add("Condenser");
            acecadobjectmodeltypes.Add("Cooled Beam");
            acecadobjectmodeltypes.Add("Cooling Tower");
            acecadobjectmodeltypes.Add("Dehumidifier");
            acecadobjectmodeltypes.Add("Evaporative Cooler");
            acecadobjectmodeltypes.Add("Evaporator");
            acecadobjectmodeltypes.Add("Fan");
            acecadobjectmodeltypes.Add("Heat Exchanger");
            acecadobjectmodeltypes.Add("Humidifier");
            acecadobjectmodeltypes.Add("Space Heater");
            acecadobjectmodeltypes.Add("TubeBundle");

            acecadobjectmodeltypes.Add("Duct");
            acecadobjectmodeltypes.Add("Duct System Component");
            acecadobjectmodeltypes.Add("Damper");
            acecadobjectmodeltypes.Add("Duct Fitting");
            acecadobjectmodeltypes.Add("Duct Silencer");
            acecadobjectmodeltypes.Add("Vibration Isolator");

            acecadobjectmodeltypes.Add("Speciality Equipment");
            acecadobjectmodeltypes.Add("Medical Device");

            acecadobjectmodeltypes.Add("Pipework Item");
            acecadobjectmodeltypes.Add("Piping Assembly");
            acecadobjectmodeltypes.Add("Pipe");
            acecadobjectmodeltypes.Add("Pipe Fitting");
            acecadobjectmodeltypes.Add("Piping System Component");
            acecadobjectmodeltypes.Add("Filter");
            acecadobjectmodeltypes.Add("FlowMeter");
            acecadobjectmodeltypes.Add("Pump");
            acecadobjectmodeltypes.Add("Tank");
            acecadobjectmodeltypes.Add("Valve");
            acecadobjectmodeltypes.Add("Plumbing System Component");
            acecadobjectmodeltypes.Add("Interceptor");
            acecadobjectmodeltypes.Add("Sanitary Terminal");
            acecadobjectmodeltypes.Add("Stack Terminal");
            acecadobjectmodeltypes.Add("Waste Terminal");

            acecadobjectmodeltypes.Add("Electrical Item");
            acecadobjectmodeltypes.Add("Electrical Assembly");
            acecadobjectmodeltypes.Add("Cable");
            acecadobjectmodeltypes.Add("Cable Fitting");
            acecadobjectmodeltypes.Add("Cable Carrier");
            acecadobjectmodeltypes.Add("Cable Carrier Fitting");
            acecadobjectmodeltypes.Add("Electrical Generation Component");
            acecadobjectmodeltypes.Add("Electric Storage Device");
            acecadobjectmodeltypes.Add("Electric Generator");
            acecadobjectmodeltypes.Add("Solar Device");
            acecadobjectmodeltypes.Add("Electrical Distribution Board");
            acecadobjectmodeltypes.Add("Electrical Distribution Component");
            acecadobjectmodeltypes.Add("Circuit Protector");
            acecadobjectmodeltypes.Add("Electric Time Control");
            acecadobjectmodeltypes.Add("Junction Box");
            acecadobjectmodeltypes.Add("Lamp");
            acecadobjectmodeltypes.Add("LightFixture");
            acecadobjectmodeltypes.Add("Outlet");
            acecadobjectmodeltypes.Add("Switching Device");
            acecadobjectmodeltypes.Add("Transformer");
            acecadobjectmodeltypes.Add("Electrical System Component");
            acecadobjectmodeltypes.Add("AV Appliance");
            acecadobjectmodeltypes.Add("Communication Appliance");
            acecadobjectmodeltypes.Add("Electric Appliance");

            acecadobjectmodeltypes.Add("Mechanical Item");
            acecadobjectmodeltypes.Add("Mechanical Assembly");
            acecadobjectmodeltypes.Add("Actuator");
            acecadobjectmodeltypes.Add("Engine");
            acecadobjectmodeltypes.Add("Electric Motor");
            acecadobjectmodeltypes.Add("Motor Connection");

            acecadobjectmodeltypes.Add("Building Services Item");
            acecadobjectmodeltypes.Add("Building Services Assembly");
            acecadobjectmodeltypes.Add("Alarm");

            acecadobjectmodeltypes.Add("General Item");

            // Sorts with the default culture-sensitive string comparison, so the final order is
            // alphabetical rather than grouped as added; for example "Actuator" ends up ahead of
            // "Air Conditioning Unit".
            acecadobjectmodeltypes.Sort();
        }

        public bool ContainsRevitFamilyName(string revitname)
        {
            // Matches the family name exactly and case-sensitively; a null argument makes
            // ContainsKey throw.
            return items.ContainsKey(revitname);
        }

        /// <summary>
        /// CONVERT
        /// </summary>
        public string ConvertRevitFamilyToBIMReview(string revitfamily)
        {
            // Names not in the table give "General Item" rather than an error. For example, a
            // family that was never added or loaded converts to "General Item".
            if (items.ContainsKey(revitfamily))
            {
                return items[revitfamily].BimReviewName;
            }
            return "General Item";
        }

        public void AddItem(string revitfamilyname, string bimreviewname, string parentcategory)
        {
            // Adding an existing family name updates that entry's review name and category instead
            // of throwing, so the last call for a name wins. When a file read by ReadFromFile
            // repeats a RevitName, the later item overwrites the earlier one.
            if (items.ContainsKey(revitfamilyname))
                {
                    FamilyItem fi = items[revitfamilyname];
                    fi.ParentCategory = parentcategory;
                    fi.BimReviewName = bimreviewname;
                }
                else
                {
                    items.Add(revitfamilyname, new FamilyItem(revitfamilyname, bimreviewname, parentcategory));
                }
        }

        public void SaveToFile(string filename)
        {
            XmlWriter xmlwriter;
            try
            {
                // XmlWriter.Create overwrites an existing file. If the file cannot be opened, for
                // instance because of a bad path or a locked file, the method returns quietly and
                // writes nothing.
                xmlwriter = XmlWriter.Create(filename);
            }
            catch
            {
                return;
            }
        
            xmlwriter.WriteStartDocument();

            // Takes a snapshot of the entries; they are written in the dictionary's enumeration
            // order.
            List<FamilyItem> items = GetFamilies();

            // These element names must match the ones ReadFromFile switches on: a Conversions
            // element wrapping one ConversionItem per entry, each with RevitName, LorviViaName and
            // Category children.
            xmlwriter.WriteStartElement("Conversions");

            for (int i = 0; i < items.Count; i++)
            {
                xmlwriter.WriteStartElement("ConversionItem");
                xmlwriter.WriteElementString("RevitName", items[i].RevitFamilyName);
                xmlwriter.WriteElementString("LorviViaName", items[i].BimReviewName);
                xmlwriter.WriteElementString("Category", items[i].ParentCategory);
                xmlwriter.WriteEndElement();
            }

            xmlwriter.WriteEndElement();

            xmlwriter.WriteEndDocument();
            // Close flushes the writer's buffered output to the file; without it the file could be
            // left empty or cut short.
            xmlwriter.Close();
            xmlwriter = null;
        }

        /// <summary>
        /// Merges entries from the file into the existing table without clearing it first; call
        /// CreateDefaults beforehand to load a file on its own.
        /// </summary>
        public void ReadFromFile(string filename)   // PARSE the Xml file
        {
            XmlReader xmlreader;

            try
            {
                xmlreader = XmlReader.Create(filename);
            }
            catch
            {
                // If XmlReader.Create throws, the method returns and the table is left as it was.
                return;
            }

            // These values carry over between Read calls: the three field values of the item being
            // read, and the name of the last element opened, which tells a following Text node
            // which field it fills.
            string revitname = string.Empty;
            string acecadname = string.Empty;
            string category = string.Empty;
            string currentfield = string.Empty; // remember the name of the current element

            try
            {
                while (xmlreader.Read())
                {
                    switch (xmlreader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (xmlreader.Name)
                            {
                                case "ConversionItem":
                                    // Each new item resets its fields, with Category defaulting to
                                    // "Unknown". An empty field element produces no Text node, so
                                    // it keeps the default; for example an item with an empty
                                    // Category element is stored with category "Unknown".
                                    revitname = string.Empty;
                                    acecadname = string.Empty;
                                    category = "Unknown";
                                    break;
                                default:
                                    // Every other element, including Conversions itself, becomes
                                    // the current field; only RevitName, LorviViaName and Category
                                    // are acted on below.
                                    currentfield = xmlreader.Name;
                                    break;
                            }
                            break;
                        // Only Text nodes are read. With default reader settings, whitespace
                        // between elements arrives as Whitespace nodes, so indentation in the file
                        // does not overwrite a field.
                        case XmlNodeType.Text:
                            switch (currentfield)
                            {
                                case ("RevitName"):
                                    revitname = xmlreader.Value;
                                    break;
                                case ("LorviViaName"):
                                    acecadname = xmlreader.Value;
                                    break;
                                case ("Category"):
                                    category = xmlreader.Value;
                                    break;
                            }
                            break;
                        case XmlNodeType.EndElement:
                            switch (xmlreader.Name)
                            {
                                case "ConversionItem":
                                    // An item is added only when its end tag is reached, and an
                                    // empty RevitName is still added under an empty key. A
                                    // malformed file makes Read throw out of this method, but
                                    // items completed before that point have already been added.
                                    AddItem(revitname, acecadname, category);
                                    break;
                            }
                            break;
                    }
                }
            }
            finally
            {
                // Closed even when a malformed file makes Read throw
                xmlreader.Close();
            }
            xmlreader = null;
        }

        public void CreateDefaults()
        {
            // Empties the family table only; the type list stays as built.
            items.Clear();
        }

        public void EditBIMReviewItemName(string revitname, string newbimreviewname)
        {
            // Names not in the table are ignored, whereas AddItem would create an entry.
            if (items.ContainsKey(revitname))
            {
                items[revitname].BimReviewName = newbimreviewname;
            }
        }
    }
}
