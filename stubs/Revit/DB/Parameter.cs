// Stand-in for Revit 2013's API (Autodesk.Revit.DB): parameters, their definitions, and the document's shared
// parameter bindings. Values are guarded by the document's lock, as the export reads them from a worker thread.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>The data types of parameters (the ones the add-in handles).</summary>
    public enum ParameterType
    {
        Text,
        Integer,
        Number,
        Length,
        Area,
        Volume,
        Angle,
        URL,
        YesNo,
        Force,
        LinearForce,
        AreaForce,
        Stress,
        Slope
    }

    /// <summary>The built-in parameters the add-in asks for.</summary>
    public enum BuiltInParameter
    {
        CURVE_ELEM_LENGTH,
        FAMILY_LENGTH_PARAM,
        INSTANCE_LENGTH_PARAM,
        STRUCTURAL_SECTION_DEPTH,
        STRUCTURAL_FRAME_CUT_LENGTH,
        STRUCTURAL_REBAR_ARRAY_TOTAL_LENGTH,
        WALL_USER_HEIGHT_PARAM
    }

    /// <summary>A parameter's name and data type.</summary>
    public abstract class Definition
    {
        internal Definition(string name, ParameterType parameterType)
        {
            Name = name;
            ParameterType = parameterType;
        }

        public string Name { get; }

        public ParameterType ParameterType { get; }
    }

    /// <summary>The definition of a parameter that belongs to the model.</summary>
    internal sealed class InternalDefinition : Definition
    {
        internal InternalDefinition(string name, ParameterType parameterType) : base(name, parameterType)
        {
        }
    }

    /// <summary>A shared parameter's definition, from a shared parameter file.</summary>
    public class ExternalDefinition : Definition
    {
        internal ExternalDefinition(string name, ParameterType parameterType, Guid guid, bool visible) : base(name, parameterType)
        {
            GUID = guid;
            Visible = visible;
        }

        public Guid GUID { get; }

        internal bool Visible { get; }
    }

    /// <summary>A value of an element. Text and URL parameters hold strings, Integer and YesNo integers, the rest
    /// doubles in Revit's internal units (feet). A parameter without a value has HasValue false.</summary>
    public class Parameter
    {
        private readonly Element mElement;
        private string mValue;

        internal Parameter(Element element, Definition definition, BuiltInParameter? builtIn, string value)
        {
            mElement = element;
            Definition = definition;
            BuiltIn = builtIn;
            mValue = value;
        }

        public Definition Definition { get; }

        internal BuiltInParameter? BuiltIn { get; }

        public bool HasValue => Value != null;

        private string Value
        {
            get { lock (mElement.Document.SyncRoot) { return mValue; } }
        }

        private bool IsText => Definition.ParameterType == ParameterType.Text || Definition.ParameterType == ParameterType.URL;

        private bool IsInteger => Definition.ParameterType == ParameterType.Integer || Definition.ParameterType == ParameterType.YesNo;

        public double AsDouble()
        {
            string value = Value;
            return IsText || IsInteger || value == null ? 0 : ModelFile.Number(value);
        }

        public int AsInteger()
        {
            string value = Value;
            return IsInteger && value != null ? int.Parse(value, CultureInfo.InvariantCulture) : 0;
        }

        /// <summary>The text of a text parameter, else null.</summary>
        public string AsString() => IsText ? Value : null;

        /// <summary>The value as shown: "Yes"/"No" for YesNo, the number or text otherwise; null without a value.</summary>
        public string AsValueString()
        {
            string value = Value;
            if (value == null || Definition.ParameterType != ParameterType.YesNo)
            {
                return value;
            }
            return AsInteger() != 0 ? "Yes" : "No";
        }

        internal string DisplayValue => AsValueString() ?? string.Empty;

        /// <summary>Stores the text of a text parameter and marks the element modified; false for other types.</summary>
        public bool Set(string value)
        {
            if (!IsText)
            {
                return false;
            }
            lock (mElement.Document.SyncRoot)
            {
                mValue = value ?? string.Empty;
                mElement.Document.MarkModified(mElement.Id);
            }
            return true;
        }

        /// <summary>Reads a model tag: &lt;Parameter name type [builtIn] [guid] [value]/&gt;; a guid makes it a shared parameter's value.</summary>
        internal static Parameter Read(Element element, XElement source)
        {
            string name = (string)source.Attribute("name");
            ParameterType type = ModelFile.Parse<ParameterType>((string)source.Attribute("type"));
            string guid = (string)source.Attribute("guid");
            string builtIn = (string)source.Attribute("builtIn");
            Definition definition = guid == null ? (Definition)new InternalDefinition(name, type) : new ExternalDefinition(name, type, new Guid(guid), true);
            return new Parameter(element, definition, builtIn == null ? (BuiltInParameter?)null : ModelFile.Parse<BuiltInParameter>(builtIn), (string)source.Attribute("value"));
        }

        internal XElement ToXml()
        {
            XElement result = new XElement("Parameter", new XAttribute("name", Definition.Name), new XAttribute("type", Definition.ParameterType.ToString()));
            if (BuiltIn != null)
            {
                result.Add(new XAttribute("builtIn", BuiltIn.Value.ToString()));
            }
            if (Definition is ExternalDefinition shared)
            {
                result.Add(new XAttribute("guid", shared.GUID.ToString()));
            }
            if (mValue != null)
            {
                result.Add(new XAttribute("value", mValue));
            }
            return result;
        }
    }

    /// <summary>The parameters of an element.</summary>
    public class ParameterSet : ItemArray<Parameter>
    {
        internal ParameterSet(IEnumerable<Parameter> items) : base(items)
        {
        }
    }

    /// <summary>The parameters of an element by name.</summary>
    public class ParameterMap
    {
        private readonly Dictionary<string, Parameter> mByName = new Dictionary<string, Parameter>();

        internal ParameterMap(IEnumerable<Parameter> parameters)
        {
            foreach (Parameter parameter in parameters.Where(p => !mByName.ContainsKey(p.Definition.Name)))
            {
                mByName.Add(parameter.Definition.Name, parameter);
            }
        }

        public bool Contains(string key) => mByName.ContainsKey(key);

        /// <summary>The parameter of that name, or null.</summary>
        public Parameter this[string key] => mByName.TryGetValue(key, out Parameter parameter) ? parameter : null;
    }

    /// <summary>Base of parameter bindings.</summary>
    public abstract class Binding
    {
        internal Binding(IEnumerable<Category> categories)
        {
            CategoryIds = new HashSet<int>(categories.Select(c => c.Id.IntegerValue));
        }

        internal HashSet<int> CategoryIds { get; }
    }

    /// <summary>Binds a shared parameter to the instances of a set of categories (the set is copied).</summary>
    public class InstanceBinding : Binding
    {
        internal InstanceBinding(IEnumerable<Category> categories) : base(categories)
        {
        }
    }

    /// <summary>The document's shared parameter bindings, by definition GUID; saved with the model.</summary>
    public class BindingMap
    {
        private readonly Document mDocument;
        private readonly List<KeyValuePair<ExternalDefinition, Binding>> mBindings = new List<KeyValuePair<ExternalDefinition, Binding>>();

        internal BindingMap(Document document)
        {
            mDocument = document;
        }

        public bool Contains(Definition key)
        {
            lock (mDocument.SyncRoot)
            {
                return IndexOf(key) >= 0;
            }
        }

        /// <summary>Adds a binding; false when the definition is bound already.</summary>
        public bool Insert(Definition key, Binding item)
        {
            lock (mDocument.SyncRoot)
            {
                if (IndexOf(key) >= 0)
                {
                    return false;
                }
                mBindings.Add(new KeyValuePair<ExternalDefinition, Binding>((ExternalDefinition)key, item));
                return true;
            }
        }

        /// <summary>Adds or replaces a binding.</summary>
        public bool ReInsert(Definition key, Binding item)
        {
            lock (mDocument.SyncRoot)
            {
                int index = IndexOf(key);
                KeyValuePair<ExternalDefinition, Binding> entry = new KeyValuePair<ExternalDefinition, Binding>((ExternalDefinition)key, item);
                if (index < 0)
                {
                    mBindings.Add(entry);
                }
                else
                {
                    mBindings[index] = entry;
                }
                return true;
            }
        }

        private int IndexOf(Definition key) => mBindings.FindIndex(b => key is ExternalDefinition shared && b.Key.GUID == shared.GUID);

        /// <summary>The definitions bound to a category (call under the document lock).</summary>
        internal List<ExternalDefinition> DefinitionsFor(Category category) =>
            mBindings.Where(b => b.Value.CategoryIds.Contains(category.Id.IntegerValue)).Select(b => b.Key).ToList();

        /// <summary>Reads a model tag: &lt;Binding name type guid categories="OST_... OST_..."/&gt;.</summary>
        internal void Read(XElement source)
        {
            ExternalDefinition definition = new ExternalDefinition((string)source.Attribute("name"),
                ModelFile.Parse<ParameterType>((string)source.Attribute("type")), new Guid((string)source.Attribute("guid")), true);
            IEnumerable<Category> categories = ((string)source.Attribute("categories") ?? string.Empty)
                .Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(c => Category.Get(ModelFile.Parse<BuiltInCategory>(c)));
            mBindings.Add(new KeyValuePair<ExternalDefinition, Binding>(definition, new InstanceBinding(categories)));
        }

        /// <summary>The bindings as model tags (call under the document lock).</summary>
        internal IEnumerable<XElement> ToXml() => mBindings.Select(b => new XElement("Binding",
            new XAttribute("name", b.Key.Name), new XAttribute("type", b.Key.ParameterType.ToString()), new XAttribute("guid", b.Key.GUID.ToString()),
            new XAttribute("categories", string.Join(" ", b.Value.CategoryIds.Select(id => ((BuiltInCategory)id).ToString())))));
    }
}
