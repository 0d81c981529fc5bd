// Stand-in for Revit 2013's API (Autodesk.Revit.DB and .Architecture, .Mechanical, .Structure): the element classes
// that the add-in tests for, each read from its own tag of the model file.
using System.Collections.Generic;
using System.Xml.Linq;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;

namespace Autodesk.Revit.DB
{
    /// <summary>A family (model tag "Family").</summary>
    public class Family : Element
    {
        internal Family(Document document, XElement source) : base(document, source)
        {
        }
    }

    /// <summary>A type of a family (tag "FamilySymbol", attribute "family" = the family's id).</summary>
    public class FamilySymbol : ElementType
    {
        private readonly int mFamilyId;

        internal FamilySymbol(Document document, XElement source) : base(document, source)
        {
            mFamilyId = ModelFile.Id(source, "family");
        }

        public Family Family => Document.GetElement(new ElementId(mFamilyId)) as Family;
    }

    /// <summary>Base of placed instances (family instances and imports).</summary>
    public class Instance : Element
    {
        internal Instance(Document document, XElement source) : base(document, source)
        {
        }
    }

    /// <summary>A placed family symbol (tag "FamilyInstance"; attributes "subComponents", "room", "space").</summary>
    public class FamilyInstance : Instance
    {
        private readonly int[] mSubComponentIds;
        private readonly int mRoomId;
        private readonly int mSpaceId;

        internal FamilyInstance(Document document, XElement source) : base(document, source)
        {
            mSubComponentIds = ModelFile.Ids(source, "subComponents");
            mRoomId = ModelFile.Id(source, "room");
            mSpaceId = ModelFile.Id(source, "space");
        }

        public FamilySymbol Symbol => Document.GetElement(GetTypeId()) as FamilySymbol;

        public Room Room => Document.GetElement(new ElementId(mRoomId)) as Room;

        public Space Space => Document.GetElement(new ElementId(mSpaceId)) as Space;

        public ICollection<ElementId> GetSubComponentIds() => ModelFile.ToIds(mSubComponentIds);
    }

    /// <summary>A curtain grid mullion (tag "Mullion").</summary>
    public class Mullion : FamilyInstance
    {
        internal Mullion(Document document, XElement source) : base(document, source)
        {
        }
    }

    /// <summary>A curtain grid panel (tag "Panel").</summary>
    public class Panel : FamilyInstance
    {
        internal Panel(Document document, XElement source) : base(document, source)
        {
        }
    }

    /// <summary>An imported instance, e.g. a linked CAD file (tag "ImportInstance").</summary>
    public class ImportInstance : Instance
    {
        internal ImportInstance(Document document, XElement source) : base(document, source)
        {
        }
    }

    /// <summary>A host element: walls, floors, roofs... (tag "HostObject" for others than Wall and Floor).</summary>
    public class HostObject : Element
    {
        internal HostObject(Document document, XElement source) : base(document, source)
        {
        }
    }

    /// <summary>A wall (tag "Wall"); a curtain wall has attributes "mullions" and/or "panels" (ids).</summary>
    public class Wall : HostObject
    {
        internal Wall(Document document, XElement source) : base(document, source)
        {
            if (source.Attribute("mullions") != null || source.Attribute("panels") != null)
            {
                CurtainGrid = new CurtainGrid(ModelFile.Ids(source, "mullions"), ModelFile.Ids(source, "panels"));
            }
        }

        /// <summary>The curtain grid, or null for a wall that is not a curtain wall.</summary>
        public CurtainGrid CurtainGrid { get; }
    }

    /// <summary>The mullions and panels of a curtain wall.</summary>
    public class CurtainGrid
    {
        private readonly int[] mMullionIds;
        private readonly int[] mPanelIds;

        internal CurtainGrid(int[] mullionIds, int[] panelIds)
        {
            mMullionIds = mullionIds;
            mPanelIds = panelIds;
        }

        public ICollection<ElementId> GetMullionIds() => ModelFile.ToIds(mMullionIds);

        public ICollection<ElementId> GetPanelIds() => ModelFile.ToIds(mPanelIds);
    }

    /// <summary>A floor (tag "Floor").</summary>
    public class Floor : HostObject
    {
        internal Floor(Document document, XElement source) : base(document, source)
        {
        }
    }

    /// <summary>An extrusion form of a family document (tag "Extrusion").</summary>
    public class Extrusion : Element
    {
        internal Extrusion(Document document, XElement source) : base(document, source)
        {
        }
    }

    /// <summary>A sweep form of a family document (tag "Sweep").</summary>
    public class Sweep : Element
    {
        internal Sweep(Document document, XElement source) : base(document, source)
        {
        }
    }

    /// <summary>A duct or piping system (tag "MEPSystem").</summary>
    public class MEPSystem : Element
    {
        internal MEPSystem(Document document, XElement source) : base(document, source)
        {
        }
    }

    /// <summary>A group of elements (tag "Group", attribute "members" = member ids).</summary>
    public class Group : Element
    {
        private readonly int[] mMemberIds;

        internal Group(Document document, XElement source) : base(document, source)
        {
            mMemberIds = ModelFile.Ids(source, "members");
        }

        public IList<ElementId> GetMemberIds() => ModelFile.ToIds(mMemberIds);
    }

    /// <summary>A topography surface (tag "TopographySurface").</summary>
    public class TopographySurface : Element
    {
        internal TopographySurface(Document document, XElement source) : base(document, source)
        {
        }
    }

    /// <summary>A level (tag "Level").</summary>
    public class Level : Element
    {
        internal Level(Document document, XElement source) : base(document, source)
        {
        }
    }

    /// <summary>A construction phase (tag "Phase").</summary>
    public class Phase : Element
    {
        internal Phase(Document document, XElement source) : base(document, source)
        {
        }
    }

    /// <summary>A material (tag "Material", attribute "color" = "red,green,blue").</summary>
    public class Material : Element
    {
        internal Material(Document document, XElement source) : base(document, source)
        {
            string[] rgb = ((string)source.Attribute("color") ?? "0,0,0").Split(',');
            Color = new Color(byte.Parse(rgb[0]), byte.Parse(rgb[1]), byte.Parse(rgb[2]));
        }

        public Color Color { get; }
    }

    /// <summary>An RGB colour.</summary>
    public class Color
    {
        internal Color(byte red, byte green, byte blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }

        public byte Red { get; }

        public byte Green { get; }

        public byte Blue { get; }
    }

    /// <summary>The project information element (tag "ProjectInfo").</summary>
    public class ProjectInfo : Element
    {
        internal ProjectInfo(Document document, XElement source) : base(document, source)
        {
        }
    }
}

namespace Autodesk.Revit.DB.Architecture
{
    /// <summary>A room (tag "Room"); family instances name theirs with attribute "room".</summary>
    public class Room : Element
    {
        internal Room(Document document, XElement source) : base(document, source)
        {
        }
    }
}

namespace Autodesk.Revit.DB.Mechanical
{
    /// <summary>An MEP space (tag "Space"); family instances name theirs with attribute "space".</summary>
    public class Space : Element
    {
        internal Space(Document document, XElement source) : base(document, source)
        {
        }
    }
}

namespace Autodesk.Revit.DB.Structure
{
    /// <summary>Reinforcement (tag "Rebar").</summary>
    public class Rebar : Element
    {
        internal Rebar(Document document, XElement source) : base(document, source)
        {
        }
    }
}
