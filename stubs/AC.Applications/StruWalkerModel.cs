// Stand-in for the review-document library (AC.Applications.StruWalker.Controls): a model and its attribute definitions.
using System;
using System.Collections.Generic;
using AC.Shared.Geometry;

namespace AC.Applications.StruWalker.Controls
{
    /// <summary>
    /// A named, typed attribute that entities and assemblies of a model can carry.
    /// </summary>
    public sealed class AttributeDefinition
    {
        internal AttributeDefinition( string name, Type dataType )
        {
            Name = name;
            DataType = dataType;
        }

        public string Name { get; }

        public Type DataType { get; }
    }

    /// <summary>
    /// One model of a review document: its attribute definitions, entities and assemblies.
    /// </summary>
    public sealed class StruWalkerModel
    {
        private readonly List<AttributeDefinition> mDefinitions = new List<AttributeDefinition>();
        private readonly Dictionary<string, AttributeDefinition> mDefinitionsByName = new Dictionary<string, AttributeDefinition>( StringComparer.Ordinal );
        private readonly List<Entity> mEntities = new List<Entity>();
        private readonly List<Assembly> mAssemblies = new List<Assembly>();

        /// <summary>The application a model comes from.</summary>
        public enum ModelSource
        {
            Revit2013Addin
        }

        public StruWalkerModel( ModelSource source )
        {
            Source = source;
            ModelScale = Vector3.One;
        }

        public string Name { get; set; }

        /// <summary>Scale from model units to millimetres on each axis (1, 1, 1 unless set).</summary>
        public Vector3 ModelScale { get; set; }

        public IReadOnlyList<Entity> Entities => mEntities;

        public IReadOnlyList<Assembly> Assemblies => mAssemblies;

        internal ModelSource Source { get; }

        internal IReadOnlyList<AttributeDefinition> AttributeDefinitions => mDefinitions;

        /// <summary>Adds a definition; names are case-sensitive and must be new to the model.</summary>
        public AttributeDefinition AddAttributeDefinition( string name, Type dataType )
        {
            AttributeDefinition definition = new AttributeDefinition( name, dataType );
            mDefinitionsByName.Add( name, definition );
            mDefinitions.Add( definition );
            return definition;
        }

        /// <summary>The definition with this name, or null.</summary>
        public AttributeDefinition GetAttributeDefinition( string name )
        {
            AttributeDefinition definition;
            return mDefinitionsByName.TryGetValue( name, out definition ) ? definition : null;
        }

        public void AddEntity( Entity entity )
        {
            mEntities.Add( entity );
        }

        public void AddAssembly( Assembly assembly )
        {
            mAssemblies.Add( assembly );
        }
    }
}
