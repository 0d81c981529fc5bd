// Stand-in for the shared library's AC.Shared.Geometry.SolidModel boundary representation: vertices, edges,
// coedges, loops, planar faces, shells, lumps and the B-rep solid.
using System.Collections.Generic;

namespace AC.Shared.Geometry.SolidModel
{
    /// <summary>
    /// A B-rep vertex at a position.
    /// </summary>
    public sealed class Vertex
    {
        public Vertex( Vector3 position )
        {
            Position = position;
        }

        public Vector3 Position { get; }
    }

    /// <summary>
    /// A straight B-rep edge between two vertices, used by at most one coedge in each direction.
    /// </summary>
    public sealed class Edge
    {
        public Edge( Vertex from, Vertex to )
        {
            Start = from;
            End = to;
        }

        internal Vertex Start { get; }
        internal Vertex End { get; }

        /// <summary>The coedge that runs this edge from its start to its end, or null.</summary>
        public Coedge ForwardCoedge { get; internal set; }

        /// <summary>The coedge that runs this edge from its end to its start, or null.</summary>
        public Coedge ReversedCoedge { get; internal set; }
    }

    /// <summary>
    /// One use of an edge by a loop, in the edge's direction or against it. It registers itself on its edge.
    /// </summary>
    public sealed class Coedge
    {
        private readonly Direction mDirection;

        /// <summary>Whether a coedge runs along its edge or against it.</summary>
        public enum Direction
        {
            Same,
            Reverse
        }

        public Coedge( Loop loop, Edge edge, Direction direction )
        {
            Loop = loop;
            Edge = edge;
            mDirection = direction;
            if ( direction == Direction.Same )
            {
                edge.ForwardCoedge = this;
            }
            else
            {
                edge.ReversedCoedge = this;
            }
        }

        internal Loop Loop { get; set; }
        internal Edge Edge { get; }

        /// <summary>The vertex this coedge starts from.</summary>
        public Vertex StartVertex => mDirection == Direction.Same ? Edge.Start : Edge.End;
    }

    /// <summary>
    /// A closed chain of coedges bounding a face; it becomes the loop of each of its coedges.
    /// </summary>
    public sealed class Loop
    {
        public Loop( Coedge[] coedges )
        {
            CoedgeList = coedges;
            foreach ( Coedge coedge in coedges )
            {
                coedge.Loop = this;
            }
        }

        public IReadOnlyList<Coedge> CoedgeList { get; }
    }

    /// <summary>
    /// A plane through a point with a normal.
    /// </summary>
    public sealed class Plane
    {
        public Plane( Vector3 point, Vector3 normal )
        {
            Point = point;
            Normal = normal;
        }

        internal Vector3 Point { get; }
        internal Vector3 Normal { get; }
    }

    /// <summary>
    /// A planar B-rep face bounded by loops.
    /// </summary>
    public sealed class Face
    {
        public Face( Plane plane, Loop[] loops )
        {
            Plane = plane;
            Loops = loops;
        }

        internal Plane Plane { get; }
        internal Loop[] Loops { get; }
    }

    /// <summary>
    /// A set of connected faces.
    /// </summary>
    public sealed class Shell
    {
        public Shell( Face[] faces )
        {
            Faces = faces;
        }

        internal Face[] Faces { get; }
    }

    /// <summary>
    /// A connected piece of a solid, bounded by shells.
    /// </summary>
    public sealed class Lump
    {
        public Lump( Shell[] shells )
        {
            Shells = shells;
        }

        internal Shell[] Shells { get; }
    }

    /// <summary>
    /// A solid given by its boundary representation.
    /// </summary>
    public sealed class BrepSolid : ISolid
    {
        public BrepSolid( Lump lump )
        {
            Lump = lump;
        }

        internal Lump Lump { get; }
    }
}
