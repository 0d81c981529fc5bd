// Stand-in for the review-document library (AC.Applications.StruWalker.Controls): the document, written to this
// project's own binary review file.
//
// Review file, version 1, written with System.IO.BinaryWriter: little-endian; int32 = 4 bytes; double = 8-byte
// IEEE 754; bool = 1 byte (0/1); string = BinaryWriter string (7-bit-encoded UTF-8 byte count, then UTF-8 bytes).
//   file       = 4 ASCII bytes "BIMR", int32 version (1), int32 data set (0 = StandardAndCustomData),
//                int32 model count, model x count
//   model      = string name ("" when null), int32 source (0 = Revit2013Addin), double x3 scale X Y Z,
//                int32 definition count, (string name, string type full name e.g. "AC.Shared.Utility.Length") x count,
//                int32 entity count, entity x count, int32 assembly count, assembly x count
//   entity     = attributes, int32 colour ARGB (Color.ToArgb), double x16 transform (row-major, column-vector
//                convention: translation in elements 3, 7, 11), int32 display flags (1 = Resolved),
//                int32 vertex count, (double X, Y, Z) x count,
//                int32 face count, (int32 index count n, int32 vertex index x n) x count
//   assembly   = attributes, int32 member count, int32 entity index x count, int32 parent assembly index;
//                indices are positions in this model's entity/assembly lists, -1 for none or not in the model
//   attributes = int32 count, (string name, byte tag, value) x count, in definition order; unset or null values
//                are left out. Tags: 0 string, 1 int32, 2 double, 3 bool, 4 Length (double mm),
//                5 Area (double mm²), 6 Volume (double mm³)
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using AC.Shared.Geometry;
using AC.Shared.Utility;

namespace AC.Applications.StruWalker.Controls
{
    /// <summary>
    /// Extra data saved with a document; this stand-in carries none.
    /// </summary>
    public sealed class AdditionalSerialisedData
    {
    }

    /// <summary>
    /// A review document: a set of models that is saved to a review file.
    /// </summary>
    public sealed class StruWalkerDocument
    {
        private const int FormatVersion = 1;

        private readonly DataSet mDataSet;
        private readonly List<StruWalkerModel> mModels = new List<StruWalkerModel>();

        /// <summary>Which data a document holds.</summary>
        public enum DataSet
        {
            StandardAndCustomData
        }

        /// <summary>The file formats a document can be saved in.</summary>
        public enum FileFormat
        {
            Binary
        }

        public StruWalkerDocument( DataSet dataSet )
        {
            mDataSet = dataSet;
        }

        public IReadOnlyList<StruWalkerModel> Models => mModels;

        public void AddModel( StruWalkerModel model )
        {
            mModels.Add( model );
        }

        /// <summary>Writes the document to <paramref name="path"/> in the layout described at the top of this file.</summary>
        public void SerializeToFile( string path, FileFormat format, AdditionalSerialisedData data )
        {
            using ( BinaryWriter writer = new BinaryWriter( File.Create( path ), new UTF8Encoding( false ) ) )
            {
                writer.Write( Encoding.ASCII.GetBytes( "BIMR" ) );
                writer.Write( FormatVersion );
                writer.Write( (int)mDataSet );
                writer.Write( mModels.Count );
                foreach ( StruWalkerModel model in mModels )
                {
                    WriteModel( writer, model );
                }
            }
        }

        private static void WriteModel( BinaryWriter writer, StruWalkerModel model )
        {
            writer.Write( model.Name ?? string.Empty );
            writer.Write( (int)model.Source );
            writer.Write( model.ModelScale.X );
            writer.Write( model.ModelScale.Y );
            writer.Write( model.ModelScale.Z );

            writer.Write( model.AttributeDefinitions.Count );
            foreach ( AttributeDefinition definition in model.AttributeDefinitions )
            {
                writer.Write( definition.Name );
                writer.Write( definition.DataType.FullName );
            }

            Dictionary<Entity, int> entityIndices = new Dictionary<Entity, int>();
            writer.Write( model.Entities.Count );
            foreach ( Entity entity in model.Entities )
            {
                entityIndices[ entity ] = entityIndices.Count;
                WriteAttributes( writer, model, entity.Attributes );
                writer.Write( entity.DisplayColor.ToArgb() );
                for ( int i = 0; i < 16; i++ )
                {
                    writer.Write( entity.Transform[ i ] );
                }
                writer.Write( (int)entity.DisplayFlags );

                writer.Write( entity.Body.Solid.Vertices.Count );
                foreach ( Vector3 vertex in entity.Body.Solid.Vertices )
                {
                    writer.Write( vertex.X );
                    writer.Write( vertex.Y );
                    writer.Write( vertex.Z );
                }
                writer.Write( entity.Body.Solid.Faces.Count );
                foreach ( IReadOnlyList<int> face in entity.Body.Solid.Faces )
                {
                    writer.Write( face.Count );
                    foreach ( int index in face )
                    {
                        writer.Write( index );
                    }
                }
            }

            Dictionary<Assembly, int> assemblyIndices = new Dictionary<Assembly, int>();
            foreach ( Assembly assembly in model.Assemblies )
            {
                assemblyIndices[ assembly ] = assemblyIndices.Count;
            }
            writer.Write( model.Assemblies.Count );
            foreach ( Assembly assembly in model.Assemblies )
            {
                WriteAttributes( writer, model, assembly.Attributes );
                writer.Write( assembly.Entities.Count );
                foreach ( Entity entity in assembly.Entities )
                {
                    writer.Write( IndexOf( entityIndices, entity ) );
                }
                writer.Write( IndexOf( assemblyIndices, assembly.ParentAssembly ) );
            }
        }

        private static int IndexOf<T>( Dictionary<T, int> indices, T item ) where T : class
        {
            int index;
            return ( item != null && indices.TryGetValue( item, out index ) ) ? index : -1;
        }

        private static void WriteAttributes( BinaryWriter writer, StruWalkerModel model, AttributeCollection attributes )
        {
            List<KeyValuePair<string, object>> values = new List<KeyValuePair<string, object>>();
            foreach ( AttributeDefinition definition in model.AttributeDefinitions )
            {
                object value = attributes[ definition ];
                if ( value != null )
                {
                    values.Add( new KeyValuePair<string, object>( definition.Name, value ) );
                }
            }

            writer.Write( values.Count );
            foreach ( KeyValuePair<string, object> pair in values )
            {
                writer.Write( pair.Key );
                switch ( pair.Value )
                {
                    case string text: writer.Write( (byte)0 ); writer.Write( text ); break;
                    case int number: writer.Write( (byte)1 ); writer.Write( number ); break;
                    case double number: writer.Write( (byte)2 ); writer.Write( number ); break;
                    case bool flag: writer.Write( (byte)3 ); writer.Write( flag ); break;
                    case Length length: writer.Write( (byte)4 ); writer.Write( length.Millimeters ); break;
                    case Area area: writer.Write( (byte)5 ); writer.Write( area.SquareMillimeters ); break;
                    case Volume volume: writer.Write( (byte)6 ); writer.Write( volume.CubicMillimeters ); break;
                    default: throw new NotSupportedException( "Attribute values of type " + pair.Value.GetType().FullName + " cannot be written." );
                }
            }
        }
    }
}
