// Stand-in for Revit 2013's API (Autodesk.Revit.DB): geometry. Boxes are Solids of planar faces that
// triangulate into Meshes and carry edge loops; explicit Meshes; GeometryInstances translated by their origin.
// The classes are named exactly Solid and Mesh, as the add-in switches on GetType().Name. All are immutable.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A point or vector in feet.</summary>
    public class XYZ
    {
        public XYZ(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }

        public double Y { get; }

        public double Z { get; }

        /// <summary>True when every coordinate differs by at most the tolerance.</summary>
        public bool IsAlmostEqualTo(XYZ source, double tolerance) =>
            Math.Abs(X - source.X) <= tolerance && Math.Abs(Y - source.Y) <= tolerance && Math.Abs(Z - source.Z) <= tolerance;

        internal XYZ Add(XYZ other) => new XYZ(X + other.X, Y + other.Y, Z + other.Z);

        /// <summary>Reads "x,y,z".</summary>
        internal static XYZ Parse(string text)
        {
            double[] c = text.Split(',').Select(ModelFile.Number).ToArray();
            return new XYZ(c[0], c[1], c[2]);
        }
    }

    /// <summary>The level of detail asked for.</summary>
    public enum ViewDetailLevel
    {
        Fine
    }

    /// <summary>Options for reading an element's geometry (the stand-in has one level of detail).</summary>
    public class Options
    {
        public bool ComputeReferences { get; set; }

        public ViewDetailLevel DetailLevel { get; set; }
    }

    /// <summary>Base of geometry objects.</summary>
    public abstract class GeometryObject : IDisposable
    {
        internal GeometryObject()
        {
        }

        /// <summary>The same object moved by the offset.</summary>
        internal abstract GeometryObject Translated(XYZ offset);

        public void Dispose()
        {
        }
    }

    /// <summary>An element's geometry: a sequence of geometry objects.</summary>
    public class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        private readonly List<GeometryObject> mObjects;

        internal GeometryElement(IEnumerable<GeometryObject> objects)
        {
            mObjects = objects.ToList();
        }

        public IEnumerator<GeometryObject> GetEnumerator() => mObjects.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal override GeometryObject Translated(XYZ offset) => new GeometryElement(mObjects.Select(o => o.Translated(offset)));
    }

    /// <summary>Symbol geometry placed at an origin (model tag "Instance").</summary>
    public class GeometryInstance : GeometryObject
    {
        private readonly XYZ mOrigin;
        private readonly GeometryElement mSymbolGeometry;

        internal GeometryInstance(XYZ origin, GeometryElement symbolGeometry)
        {
            mOrigin = origin;
            mSymbolGeometry = symbolGeometry;
        }

        /// <summary>The symbol geometry moved to the instance's place, in model coordinates.</summary>
        public GeometryElement GetInstanceGeometry() => (GeometryElement)mSymbolGeometry.Translated(mOrigin);

        internal override GeometryObject Translated(XYZ offset) => new GeometryInstance(mOrigin.Add(offset), mSymbolGeometry);
    }

    /// <summary>A solid bounded by planar faces.</summary>
    public class Solid : GeometryObject
    {
        private readonly IList<XYZ> mVertices;
        private readonly IList<int[]> mFaces;

        /// <summary>Faces as vertex index polygons, counter-clockwise seen from outside.</summary>
        internal Solid(IList<XYZ> vertices, IList<int[]> faces)
        {
            mVertices = vertices;
            mFaces = faces;
            Faces = new FaceArray(faces.Select(polygon => new Face(polygon.Select(i => vertices[i]).ToList())));
        }

        public FaceArray Faces { get; }

        /// <summary>An axis-aligned box between two corners (model tag "Box").</summary>
        internal static Solid Box(XYZ min, XYZ max)
        {
            // Corner i has the max X when bit 0 is set, the max Y for bit 1 and the max Z for bit 2.
            List<XYZ> corners = Enumerable.Range(0, 8).Select(i =>
                new XYZ((i & 1) == 0 ? min.X : max.X, (i & 2) == 0 ? min.Y : max.Y, (i & 4) == 0 ? min.Z : max.Z)).ToList();
            int[][] faces =
            {
                new[] { 0, 2, 3, 1 }, new[] { 4, 5, 7, 6 }, new[] { 0, 1, 5, 4 },
                new[] { 2, 6, 7, 3 }, new[] { 0, 4, 6, 2 }, new[] { 1, 3, 7, 5 }
            };
            return new Solid(corners, faces);
        }

        internal override GeometryObject Translated(XYZ offset) => new Solid(mVertices.Select(v => v.Add(offset)).ToList(), mFaces);
    }

    /// <summary>A planar face of a solid: one outer edge loop.</summary>
    public class Face
    {
        private readonly IList<XYZ> mPolygon;

        internal Face(IList<XYZ> polygon)
        {
            mPolygon = polygon;
            EdgeLoops = new EdgeArrayArray(new[] { new EdgeArray(polygon.Select((start, i) => new Edge(start, polygon[(i + 1) % polygon.Count]))) });
        }

        public EdgeArrayArray EdgeLoops { get; }

        /// <summary>The face as a mesh: a fan of triangles over its (convex) polygon.</summary>
        public Mesh Triangulate() =>
            new Mesh(mPolygon, Enumerable.Range(1, mPolygon.Count - 2).Select(i => new[] { 0, i, i + 1 }).ToList());
    }

    /// <summary>An edge of one face's loop.</summary>
    public class Edge
    {
        private readonly XYZ mStart;
        private readonly XYZ mEnd;

        internal Edge(XYZ start, XYZ end)
        {
            mStart = start;
            mEnd = end;
        }

        /// <summary>The edge as a curve; each face has its own edges, so it already runs the way the face's loop runs.</summary>
        public Curve AsCurveFollowingFace(Face faceForDirection) => new Curve(mStart, mEnd);
    }

    /// <summary>A straight curve between two points.</summary>
    public class Curve
    {
        private readonly XYZ mStart;
        private readonly XYZ mEnd;

        internal Curve(XYZ start, XYZ end)
        {
            mStart = start;
            mEnd = end;
        }

        /// <summary>The points along the curve: its two ends.</summary>
        public IList<XYZ> Tessellate() => new List<XYZ> { mStart, mEnd };
    }

    /// <summary>A triangle mesh (model tag "Mesh", or a triangulated face).</summary>
    public class Mesh : GeometryObject
    {
        private readonly IList<int[]> mTriangles;

        internal Mesh(IList<XYZ> vertices, IList<int[]> triangles)
        {
            Vertices = new List<XYZ>(vertices).AsReadOnly();
            mTriangles = triangles;
        }

        public IList<XYZ> Vertices { get; }

        public int NumTriangles => mTriangles.Count;

        public MeshTriangle get_Triangle(int index) => new MeshTriangle(mTriangles[index]);

        internal override GeometryObject Translated(XYZ offset) => new Mesh(Vertices.Select(v => v.Add(offset)).ToList(), mTriangles);
    }

    /// <summary>One triangle of a mesh: three vertex indices.</summary>
    public class MeshTriangle : IDisposable
    {
        private readonly int[] mIndices;

        internal MeshTriangle(int[] indices)
        {
            mIndices = indices;
        }

        public uint get_Index(int index) => (uint)mIndices[index];

        public void Dispose()
        {
        }
    }

    /// <summary>The faces of a solid.</summary>
    public class FaceArray : ItemArray<Face>
    {
        internal FaceArray(IEnumerable<Face> items) : base(items)
        {
        }
    }

    /// <summary>One edge loop of a face.</summary>
    public class EdgeArray : ItemArray<Edge>
    {
        internal EdgeArray(IEnumerable<Edge> items) : base(items)
        {
        }
    }

    /// <summary>The edge loops of a face.</summary>
    public class EdgeArrayArray : ItemArray<EdgeArray>
    {
        internal EdgeArrayArray(IEnumerable<EdgeArray> items) : base(items)
        {
        }
    }
}
