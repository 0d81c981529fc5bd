// Stand-in for the shared library's AC.Shared.Geometry.SolidModel solids: ISolid and the faceted (mesh) solid.
using System.Collections.Generic;

namespace AC.Shared.Geometry.SolidModel
{
    /// <summary>
    /// A solid body, faceted or boundary-represented.
    /// </summary>
    public interface ISolid
    {
    }

    /// <summary>
    /// A solid given as vertex positions and faces; each face is a list of indices into the vertices.
    /// </summary>
    public sealed class FacetedSolid : ISolid
    {
        public FacetedSolid( List<Vector3> vertices, List<List<int>> faces )
        {
            Vertices = vertices;
            Faces = faces;
        }

        public IReadOnlyList<Vector3> Vertices { get; }

        public IReadOnlyList<IReadOnlyList<int>> Faces { get; }
    }
}
