// Stand-in for the review-document library (AC.Applications.StruWalker.Controls): entities, assemblies, bodies
// and their attribute values.
using System;
using System.Collections.Generic;
using System.Drawing;
using AC.Shared.Geometry;
using AC.Shared.Geometry.SolidModel;

namespace AC.Applications.StruWalker.Controls
{
    /// <summary>
    /// The attribute values of an entity or assembly, keyed by the model's attribute definitions.
    /// </summary>
    public sealed class AttributeCollection
    {
        private readonly StruWalkerModel mModel;
        private readonly Dictionary<AttributeDefinition, object> mValues = new Dictionary<AttributeDefinition, object>();

        internal AttributeCollection( StruWalkerModel model )
        {
            mModel = model;
        }

        /// <summary>The value set for the definition (boxed), or null when none is set.</summary>
        public object this[ AttributeDefinition definition ]
        {
            get
            {
                object value;
                return mValues.TryGetValue( definition, out value ) ? value : null;
            }
        }

        internal void Set( string name, object value )
        {
            AttributeDefinition definition = mModel.GetAttributeDefinition( name );
            if ( definition == null )
            {
                throw new ArgumentException( "The model has no attribute definition named '" + name + "'.", nameof( name ) );
            }
            mValues[ definition ] = value;
        }

        internal bool TryGet<T>( string name, out T value )
        {
            AttributeDefinition definition = mModel.GetAttributeDefinition( name );
            object stored;
            if ( definition != null && mValues.TryGetValue( definition, out stored ) && stored is T )
            {
                value = (T)stored;
                return true;
            }
            value = default( T );
            return false;
        }
    }

    /// <summary>
    /// The geometry of an entity.
    /// </summary>
    public sealed class Body
    {
        public Body( StruWalkerModel model, FacetedSolid solid )
        {
            Solid = solid;
        }

        internal FacetedSolid Solid { get; }
    }

    /// <summary>
    /// A displayed object of a model: a body placed by a transform, with a colour and attribute values.
    /// </summary>
    public sealed class Entity
    {
        /// <summary>Display state flags.</summary>
        [Flags]
        public enum DisplayFlag
        {
            Resolved = 1
        }

        /// <summary>An entity in the default colour, light grey.</summary>
        public Entity( StruWalkerModel model, Body body, Matrix4 transform ) : this( model, body, transform, Color.LightGray )
        {
        }

        public Entity( StruWalkerModel model, Body body, Matrix4 transform, Color displayColor )
        {
            Attributes = new AttributeCollection( model );
            Body = body;
            Transform = transform;
            DisplayColor = displayColor;
        }

        public AttributeCollection Attributes { get; }

        public Color DisplayColor { get; set; }

        public DisplayFlag DisplayFlags { get; set; }

        internal Body Body { get; }

        internal Matrix4 Transform { get; }

        /// <summary>Sets the value of the model's attribute with this name; the model must define it.</summary>
        public void SetAttribute<T>( string name, T value )
        {
            Attributes.Set( name, value );
        }

        /// <summary>True, with the value, when the attribute is set to a value of type T.</summary>
        public bool GetAttribute<T>( string name, out T value )
        {
            return Attributes.TryGet( name, out value );
        }
    }

    /// <summary>
    /// A group of entities with its own attribute values, possibly inside a parent assembly.
    /// </summary>
    public sealed class Assembly
    {
        private readonly List<Entity> mEntities = new List<Entity>();

        public Assembly( StruWalkerModel model )
        {
            Attributes = new AttributeCollection( model );
        }

        public AttributeCollection Attributes { get; }

        public Assembly ParentAssembly { get; set; }

        internal IReadOnlyList<Entity> Entities => mEntities;

        public void AddEntity( Entity entity )
        {
            mEntities.Add( entity );
        }

        /// <summary>Sets the value of the model's attribute with this name; the model must define it.</summary>
        public void SetAttribute<T>( string name, T value )
        {
            Attributes.Set( name, value );
        }

        /// <summary>True, with the value, when the attribute is set to a value of type T.</summary>
        public bool GetAttribute<T>( string name, out T value )
        {
            return Attributes.TryGet( name, out value );
        }
    }
}
