// Stand-in for Revit 2013's API (Autodesk.Revit.DB): the document, opened from and saved to a model file (XML, see
// ModelFile.cs), with transactions, the element collector, project units and export ids. The elements are fixed once
// read; parameter values, bindings and the set of modified elements are guarded by SyncRoot.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Autodesk.Revit.DB.Events;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace Autodesk.Revit.DB
{
    /// <summary>An open model: its title, kind, elements, project information and shared parameter bindings.</summary>
    public class Document
    {
        private readonly Application mApplication;
        private readonly XDocument mXml;
        private readonly Dictionary<int, Element> mElements = new Dictionary<int, Element>();
        private readonly List<Element> mOrdered;
        private readonly SortedSet<int> mModified = new SortedSet<int>();

        private Document(Application application, string path, XDocument xml)
        {
            mApplication = application;
            mXml = xml;
            PathName = path;
            XElement root = xml.Root;
            Title = (string)root.Attribute("title") ?? Path.GetFileNameWithoutExtension(path);
            IsFamilyDocument = (bool?)root.Attribute("familyDocument") ?? false;
            ModelGuid = (string)root.Attribute("guid") ?? Guid.Empty.ToString();
            ParameterBindings = new BindingMap(this);
            foreach (XElement child in root.Elements())
            {
                if (child.Name.LocalName == "Binding")
                {
                    ParameterBindings.Read(child);
                }
                else
                {
                    Element element = ModelFile.CreateElement(this, child);
                    mElements.Add(element.Id.IntegerValue, element);
                }
            }
            mOrdered = mElements.Values.OrderBy(e => e.Id.IntegerValue).ToList();
            ProjectInformation = mOrdered.OfType<ProjectInfo>().FirstOrDefault();
        }

        /// <summary>Guards parameter values, bindings and the modified set.</summary>
        internal object SyncRoot { get; } = new object();

        internal string PathName { get; }

        /// <summary>The model's GUID; elements without a uniqueId get "GUID-id as 8 hex digits".</summary>
        internal string ModelGuid { get; }

        public string Title { get; }

        public bool IsFamilyDocument { get; }

        public ProjectInfo ProjectInformation { get; }

        public Settings Settings { get; } = new Settings();

        public BindingMap ParameterBindings { get; }

        public ProjectUnit ProjectUnit { get; } = new ProjectUnit();

        public Element GetElement(ElementId id)
        {
            Element element = null;
            if (id != null)
            {
                mElements.TryGetValue(id.IntegerValue, out element);
            }
            return element;
        }

        public Element get_Element(ElementId id) => GetElement(id);

        /// <summary>Reads a model file.</summary>
        internal static Document Open(Application application, string path) => new Document(application, path, XDocument.Load(path));

        /// <summary>Writes the model back to its file, with the current parameter values and bindings.</summary>
        internal void Save()
        {
            lock (SyncRoot)
            {
                mOrdered.ForEach(e => e.WriteParameters());
                mXml.Root.Elements("Binding").Remove();
                mXml.Root.Add(ParameterBindings.ToXml());
                mXml.Save(PathName);
            }
        }

        /// <summary>Every element, types included, in id order.</summary>
        internal IList<Element> GetAllElements() => new List<Element>(mOrdered);

        internal void MarkModified(ElementId id)
        {
            lock (SyncRoot)
            {
                mModified.Add(id.IntegerValue);
            }
        }

        /// <summary>Raises Application.DocumentChanged with the elements modified since the last commit, if any.</summary>
        internal void CommitChanges()
        {
            List<ElementId> modified;
            lock (SyncRoot)
            {
                modified = ModelFile.ToIds(mModified.ToArray());
                mModified.Clear();
            }
            if (modified.Count > 0)
            {
                mApplication.RaiseDocumentChanged(new DocumentChangedEventArgs(new List<ElementId>(), new List<ElementId>(), modified));
            }
        }
    }

    /// <summary>A transaction: committing it reports the document's changes (DocumentChanged).</summary>
    public class Transaction : IDisposable
    {
        private readonly Document mDocument;

        public Transaction(Document document)
        {
            mDocument = document;
        }

        public void Start(string name)
        {
        }

        public void Commit()
        {
            mDocument.CommitChanges();
        }

        public void Dispose()
        {
        }
    }

    /// <summary>Collects the document's elements that pass its filters, in id order.</summary>
    public class FilteredElementCollector
    {
        private readonly Document mDocument;
        private readonly List<Func<Element, bool>> mFilters = new List<Func<Element, bool>>();

        public FilteredElementCollector(Document document)
        {
            mDocument = document;
        }

        public FilteredElementCollector WhereElementIsElementType()
        {
            mFilters.Add(e => e is ElementType);
            return this;
        }

        public FilteredElementCollector WhereElementIsNotElementType()
        {
            mFilters.Add(e => !(e is ElementType));
            return this;
        }

        /// <summary>Keeps every element: the stand-in's models have no views, so nothing is view-specific.</summary>
        public FilteredElementCollector WhereElementIsViewIndependent() => this;

        public IList<Element> ToElements() => mDocument.GetAllElements().Where(e => mFilters.All(f => f(e))).ToList();
    }

    /// <summary>The kinds of units of the project.</summary>
    public enum UnitType
    {
        UT_Length,
        UT_Area,
        UT_Volume
    }

    /// <summary>How values of one unit type are shown.</summary>
    public class FormatOptions
    {
        internal FormatOptions()
        {
        }
    }

    /// <summary>The project's units.</summary>
    public class ProjectUnit
    {
        internal ProjectUnit()
        {
        }

        public FormatOptions get_FormatOptions(UnitType unitType) => new FormatOptions();
    }

    /// <summary>Ids for exported elements.</summary>
    public static class ExportUtils
    {
        /// <summary>A stable GUID for an element, derived from its unique id; Guid.Empty for an unknown id.</summary>
        public static Guid GetExportId(Document document, ElementId id)
        {
            Element element = document.GetElement(id);
            if (element == null)
            {
                return Guid.Empty;
            }
            using (MD5 md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(element.UniqueId)));
            }
        }
    }
}
