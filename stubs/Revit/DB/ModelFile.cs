// Stand-in for Revit 2013's model files: reads the stand-in's XML model format (described in the README,
// "Model file format"): element tags, id lists, points and geometry.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Turns the XML model format's tags and attributes into this stub's elements, ids, numbers and
    /// geometry. CreateElement picks the element class by tag name and throws on an unknown tag.
    /// The helpers read attributes; an absent attribute gives -1 for an id and an empty list for
    /// ids or tuples. ReadGeometry reads Box, Mesh and Instance children, reading each Instance's
    /// own children recursively, skips other tags, and returns null when no geometry is found.
    /// </summary>
    internal static class ModelFile
    {
        /// <summary>Makes the element of the class that the tag names.</summary>
        internal static Element CreateElement(Document document, XElement source)
        {
            switch (source.Name.LocalName)
            {
                case "Element": return new Element(document, source);
                case "ElementType": return new ElementType(document, source);
                case "Family": return new Family(document, source);
                case "FamilySymbol": return new FamilySymbol(document, source);
                case "FamilyInstance": return new FamilyInstance(document, source);
                case "Mullion": return new Mullion(document, source);
                case "Panel": return new Panel(document, source);
                case "ImportInstance": return new ImportInstance(document, source);
                case "HostObject": return new HostObject(document, source);
                case "Wall": return new Wall(document, source);
                case "Floor": return new Floor(document, source);
                case "Extrusion": return new Extrusion(document, source);
                case "Sweep": return new Sweep(document, source);
                case "MEPSystem": return new MEPSystem(document, source);
                case "Rebar": return new Rebar(document, source);
                case "Group": return new Group(document, source);
                case "TopographySurface": return new TopographySurface(document, source);
                case "Level": return new Level(document, source);
                case "Phase": return new Phase(document, source);
                case "Material": return new Material(document, source);
                case "ProjectInfo": return new ProjectInfo(document, source);
                case "Room": return new Room(document, source);
                case "Space": return new Space(document, source);
                default: throw new InvalidDataException("Unknown element class <" + source.Name.LocalName + "> in the model file.");
            }
        }

        /// <summary>An id attribute, or -1 when it is absent.</summary>
        internal static int Id(XElement source, string name) => (int?)source.Attribute(name) ?? -1;

        /// <summary>A space-separated list of ids, empty when absent.</summary>
        internal static int[] Ids(XElement source, string name) =>
            ((string)source.Attribute(name) ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();

        internal static List<ElementId> ToIds(int[] ids) => ids.Select(id => new ElementId(id)).ToList();

        internal static T Parse<T>(string text) => (T)Enum.Parse(typeof(T), text);

        /// <summary>Numbers in invariant culture, as the model file stores them.</summary>
        internal static double Number(string text) => double.Parse(text, CultureInfo.InvariantCulture);

        /// <summary>A ';'-separated list of comma-separated tuples, e.g. "0,0,0; 1,0,0".</summary>
        internal static IEnumerable<string> Tuples(XElement source, string name) =>
            ((string)source.Attribute(name) ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(t => t.Trim());

        /// <summary>The geometry children (Box, Mesh, Instance) as a GeometryElement, or null when there are none.</summary>
        internal static GeometryElement ReadGeometry(XElement source)
        {
            List<GeometryObject> objects = new List<GeometryObject>();
            foreach (XElement child in source.Elements())
            {
                switch (child.Name.LocalName)
                {
                    case "Box":
                        objects.Add(Solid.Box(XYZ.Parse((string)child.Attribute("min")), XYZ.Parse((string)child.Attribute("max"))));
                        break;
                    case "Mesh":
                        List<XYZ> vertices = Tuples(child, "vertices").Select(XYZ.Parse).ToList();
                        List<int[]> triangles = Tuples(child, "triangles").Select(t => t.Split(',').Select(int.Parse).ToArray()).ToList();
                        objects.Add(new Mesh(vertices, triangles));
                        break;
                    case "Instance":
                        objects.Add(new GeometryInstance(XYZ.Parse((string)child.Attribute("origin")), ReadGeometry(child) ?? new GeometryElement(new GeometryObject[0])));
                        break;
                }
            }
            return objects.Count == 0 ? null : new GeometryElement(objects);
        }
    }
}
