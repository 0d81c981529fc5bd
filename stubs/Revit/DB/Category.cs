// Stand-in for Revit 2013's API (Autodesk.Revit.DB): categories. BuiltInCategory has the categories the add-in
// uses, with Revit's own values; Category.Name is Revit's own name for each.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>The built-in categories the add-in names or tests for, with Revit's values.</summary>
    public enum BuiltInCategory
    {
        OST_CableTray = -2008130,
        OST_CableTrayFitting = -2008126,
        OST_Ceilings = -2000038,
        OST_Columns = -2000100,
        OST_Conduit = -2008132,
        OST_ConduitFitting = -2008128,
        OST_CurtainWallPanels = -2000170,
        OST_CurtainWallMullions = -2000171,
        OST_Doors = -2000023,
        OST_DuctCurves = -2008000,
        OST_DuctFitting = -2008010,
        OST_DuctTerminal = -2008013,
        OST_DuctSystem = -2008015,
        OST_ElectricalEquipment = -2001040,
        OST_ElectricalFixtures = -2001060,
        OST_FlexDuctCurves = -2008020,
        OST_Floors = -2000032,
        OST_Furniture = -2000080,
        OST_GenericModel = -2000151,
        OST_LightingDevices = -2008087,
        OST_LightingFixtures = -2001120,
        OST_MechanicalEquipment = -2001140,
        OST_PipeCurves = -2008044,
        OST_PipeFitting = -2008049,
        OST_PipingSystem = -2008043,
        OST_PlumbingFixtures = -2001160,
        OST_Gutter = -2001391,
        OST_StairsRailing = -2000126,
        OST_Railings = -2000175,
        OST_SpecialityEquipment = -2001350,
        OST_Sprinklers = -2008099,
        OST_Stairs = -2000120,
        OST_StructuralColumns = -2001330,
        OST_StructuralFoundation = -2001300,
        OST_StructuralFraming = -2001320,
        OST_StructuralFramingSystem = -2001327,
        OST_StructuralStiffener = -2001354,
        OST_StructuralTruss = -2001336,
        OST_Walls = -2000011,
        OST_Windows = -2000014,
        OST_Roofs = -2000035,
        OST_Rebar = -2009000,
        OST_Topography = -2001340,
        OST_Mass = -2003400,
        OST_IOSModelGroups = -2000095,
        OST_ProjectInformation = -2003101
    }

    /// <summary>A category: its name and id (the BuiltInCategory value). One instance per category.</summary>
    public class Category
    {
        /// <summary>
        /// The names are fixed English strings in this stub, whereas Revit gives each category's
        /// name in the language of the running Revit installation, so code that compares
        /// Category.Name with these strings may behave differently there.
        /// </summary>
        private static readonly Dictionary<BuiltInCategory, string> mNames = new Dictionary<BuiltInCategory, string>
        {
            { BuiltInCategory.OST_CableTray, "Cable Trays" },
            { BuiltInCategory.OST_CableTrayFitting, "Cable Tray Fittings" },
            { BuiltInCategory.OST_Ceilings, "Ceilings" },
            { BuiltInCategory.OST_Columns, "Columns" },
            { BuiltInCategory.OST_Conduit, "Conduits" },
            { BuiltInCategory.OST_ConduitFitting, "Conduit Fittings" },
            { BuiltInCategory.OST_CurtainWallPanels, "Curtain Panels" },
            { BuiltInCategory.OST_CurtainWallMullions, "Curtain Wall Mullions" },
            { BuiltInCategory.OST_Doors, "Doors" },
            { BuiltInCategory.OST_DuctCurves, "Ducts" },
            { BuiltInCategory.OST_DuctFitting, "Duct Fittings" },
            { BuiltInCategory.OST_DuctTerminal, "Air Terminals" },
            { BuiltInCategory.OST_DuctSystem, "Duct Systems" },
            { BuiltInCategory.OST_ElectricalEquipment, "Electrical Equipment" },
            { BuiltInCategory.OST_ElectricalFixtures, "Electrical Fixtures" },
            { BuiltInCategory.OST_FlexDuctCurves, "Flex Ducts" },
            { BuiltInCategory.OST_Floors, "Floors" },
            { BuiltInCategory.OST_Furniture, "Furniture" },
            { BuiltInCategory.OST_GenericModel, "Generic Models" },
            { BuiltInCategory.OST_LightingDevices, "Lighting Devices" },
            { BuiltInCategory.OST_LightingFixtures, "Lighting Fixtures" },
            { BuiltInCategory.OST_MechanicalEquipment, "Mechanical Equipment" },
            { BuiltInCategory.OST_PipeCurves, "Pipes" },
            { BuiltInCategory.OST_PipeFitting, "Pipe Fittings" },
            { BuiltInCategory.OST_PipingSystem, "Piping Systems" },
            { BuiltInCategory.OST_PlumbingFixtures, "Plumbing Fixtures" },
            { BuiltInCategory.OST_Gutter, "Gutters" },
            { BuiltInCategory.OST_StairsRailing, "Railings" },
            { BuiltInCategory.OST_Railings, "Railings" },
            { BuiltInCategory.OST_SpecialityEquipment, "Specialty Equipment" },
            { BuiltInCategory.OST_Sprinklers, "Sprinklers" },
            { BuiltInCategory.OST_Stairs, "Stairs" },
            { BuiltInCategory.OST_StructuralColumns, "Structural Columns" },
            { BuiltInCategory.OST_StructuralFoundation, "Structural Foundations" },
            { BuiltInCategory.OST_StructuralFraming, "Structural Framing" },
            { BuiltInCategory.OST_StructuralFramingSystem, "Structural Beam Systems" },
            { BuiltInCategory.OST_StructuralStiffener, "Structural Stiffeners" },
            { BuiltInCategory.OST_StructuralTruss, "Structural Trusses" },
            { BuiltInCategory.OST_Walls, "Walls" },
            { BuiltInCategory.OST_Windows, "Windows" },
            { BuiltInCategory.OST_Roofs, "Roofs" },
            { BuiltInCategory.OST_Rebar, "Structural Rebar" },
            { BuiltInCategory.OST_Topography, "Topography" },
            { BuiltInCategory.OST_Mass, "Mass" },
            { BuiltInCategory.OST_IOSModelGroups, "Model Groups" },
            { BuiltInCategory.OST_ProjectInformation, "Project Information" },
        };

        // Made after mNames (field initializers run in order); never changed afterwards.
        private static readonly Dictionary<BuiltInCategory, Category> mAll = mNames.Keys.ToDictionary(c => c, c => new Category(c));

        private Category(BuiltInCategory category)
        {
            Id = new ElementId((int)category);
            Name = mNames[category];
        }

        public string Name { get; }

        public ElementId Id { get; }

        internal static Category Get(BuiltInCategory category) => mAll[category];
    }

    /// <summary>The document's categories (Document.Settings.Categories).</summary>
    public class Categories
    {
        internal Categories()
        {
        }

        /// <summary>The category of every BuiltInCategory member.</summary>
        public Category this[BuiltInCategory category] => Category.Get(category);
    }

    /// <summary>The document's settings.</summary>
    public class Settings
    {
        internal Settings()
        {
        }

        public Categories Categories { get; } = new Categories();
    }

    /// <summary>A set of categories, e.g. for a parameter binding.</summary>
    public class CategorySet
    {
        internal List<Category> Items { get; } = new List<Category>();

        public int Size => Items.Count;

        /// <summary>Adds the category unless it is there already; true when added.</summary>
        public bool Insert(Category category)
        {
            if (Items.Contains(category))
            {
                return false;
            }
            Items.Add(category);
            return true;
        }
    }
}
