// Stand-in for Revit 2013's API (Autodesk.Revit.DB): ElementId, the Element base class and element locations,
// read from the stand-in's model file (see ModelFile.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>Identifies an element within its document.</summary>
    public class ElementId
    {
        public ElementId(int id)
        {
            IntegerValue = id;
        }

        /// <summary>The id's number; -1 means no element.</summary>
        public int IntegerValue { get; }

        public override bool Equals(object obj) => obj is ElementId other && other.IntegerValue == IntegerValue;

        public override int GetHashCode() => IntegerValue;

        public override string ToString() => IntegerValue.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>An element of a document: identity, category, type, level, phases, materials, parameters and geometry.
    /// Everything but parameter values is fixed once the model is read, so it can be read from any thread.</summary>
    public class Element
    {
        private readonly XElement mSource;
        private readonly string mName;
        private readonly int mTypeId;
        private readonly int mLevelId;
        private readonly int[] mMaterialIds;
        private readonly List<Parameter> mParameters = new List<Parameter>();
        // Shared (bound) parameters by GUID, created when first asked for; guarded by Document.SyncRoot.
        private readonly Dictionary<Guid, Parameter> mSharedParameters = new Dictionary<Guid, Parameter>();
        private readonly GeometryElement mGeometry;

        internal Element(Document document, XElement source)
        {
            Document = document;
            mSource = source;
            Id = new ElementId(ModelFile.Id(source, "id"));
            UniqueId = (string)source.Attribute("uniqueId") ?? document.ModelGuid + "-" + Id.IntegerValue.ToString("x8");
            mName = (string)source.Attribute("name");
            string category = (string)source.Attribute("category");
            Category = category == null ? null : Category.Get(ModelFile.Parse<BuiltInCategory>(category));
            mTypeId = ModelFile.Id(source, "type");
            mLevelId = ModelFile.Id(source, "level");
            CreatedPhaseId = new ElementId(ModelFile.Id(source, "created"));
            DemolishedPhaseId = new ElementId(ModelFile.Id(source, "demolished"));
            mMaterialIds = ModelFile.Ids(source, "materials");
            string location = (string)source.Attribute("location");
            Location = location == null ? null : new LocationPoint(XYZ.Parse(location));
            foreach (XElement parameter in source.Elements("Parameter"))
            {
                Parameter read = Parameter.Read(this, parameter);
                if (read.Definition is ExternalDefinition shared)
                {
                    mSharedParameters[shared.GUID] = read;
                }
                else
                {
                    mParameters.Add(read);
                }
            }
            mGeometry = ModelFile.ReadGeometry(source);
        }

        internal Document Document { get; }

        public ElementId Id { get; }

        public string UniqueId { get; }

        /// <summary>The model's name, or else (as for Revit's instances) the name of the element's type.</summary>
        public string Name
        {
            get
            {
                Element type = mName == null ? Document.GetElement(GetTypeId()) : null;
                return mName ?? (type != null ? type.Name : string.Empty);
            }
        }

        public Category Category { get; }

        public Level Level => Document.GetElement(new ElementId(mLevelId)) as Level;

        public ElementId CreatedPhaseId { get; }

        public ElementId DemolishedPhaseId { get; }

        public Location Location { get; }

        public MaterialSet Materials => new MaterialSet(mMaterialIds.Select(id => Document.GetElement(new ElementId(id)) as Material).Where(m => m != null));

        /// <summary>The model's parameters, then one text parameter for each shared parameter bound to this element's category.</summary>
        public ParameterSet Parameters => new ParameterSet(AllParameters());

        /// <summary>The parameters by name (the first of each name).</summary>
        public ParameterMap ParametersMap => new ParameterMap(AllParameters());

        public ElementId GetTypeId() => new ElementId(mTypeId);

        /// <summary>The parameter that the model marks as this built-in parameter, or null.</summary>
        public Parameter get_Parameter(BuiltInParameter parameterId) => mParameters.FirstOrDefault(p => p.BuiltIn == parameterId);

        /// <summary>The shared parameter with this GUID when it is bound to the element's category, else null.</summary>
        public Parameter get_Parameter(Guid guid)
        {
            lock (Document.SyncRoot)
            {
                ExternalDefinition definition = BoundDefinitions().FirstOrDefault(d => d.GUID == guid);
                return definition == null ? null : SharedParameter(definition);
            }
        }

        /// <summary>The element's geometry, or null when it has none.</summary>
        public GeometryElement get_Geometry(Options options) => mGeometry;

        private List<Parameter> AllParameters()
        {
            List<Parameter> all = new List<Parameter>(mParameters);
            lock (Document.SyncRoot)
            {
                all.AddRange(BoundDefinitions().Select(SharedParameter));
            }
            return all;
        }

        // Instance bindings apply to the instances of the bound categories, not to types.
        private IEnumerable<ExternalDefinition> BoundDefinitions() =>
            this is ElementType || Category == null ? Enumerable.Empty<ExternalDefinition>() : Document.ParameterBindings.DefinitionsFor(Category);

        private Parameter SharedParameter(ExternalDefinition definition)
        {
            Parameter parameter;
            if (!mSharedParameters.TryGetValue(definition.GUID, out parameter))
            {
                parameter = new Parameter(this, definition, null, null);
                mSharedParameters.Add(definition.GUID, parameter);
            }
            return parameter;
        }

        /// <summary>Writes the current parameters and shared parameter values back into the element's model XML (under the document lock).</summary>
        internal void WriteParameters()
        {
            mSource.Elements("Parameter").Remove();
            mSource.AddFirst(mParameters.Concat(mSharedParameters.Values.Where(p => p.HasValue)).Select(p => p.ToXml()));
        }
    }

    /// <summary>Base of element types (wall types, family symbols, ...): `element is ElementType` tells a type.</summary>
    public class ElementType : Element
    {
        internal ElementType(Document document, XElement source) : base(document, source)
        {
        }

        /// <summary>The type's preview: the stand-in has no art, so a blank bitmap of the given size.</summary>
        public System.Drawing.Bitmap GetPreviewImage(System.Drawing.Size size) => new System.Drawing.Bitmap(size.Width, size.Height);
    }

    /// <summary>A reference to an element, as picking returns it.</summary>
    public class Reference
    {
        internal Reference(ElementId id)
        {
            ElementId = id;
        }

        public ElementId ElementId { get; }
    }

    /// <summary>Where an element is.</summary>
    public class Location
    {
        internal Location()
        {
        }
    }

    /// <summary>A location given by one point (model attribute "location").</summary>
    public class LocationPoint : Location
    {
        internal LocationPoint(XYZ point)
        {
            Point = point;
        }

        public XYZ Point { get; }
    }
}
