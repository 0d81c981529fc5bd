// Stand-in for Revit 2013's API (Autodesk.Revit.ApplicationServices, .Creation, .DB.Events, .Attributes,
// .Exceptions): the database-level application (shared parameter file, DocumentChanged), the creation factory,
// the command attributes and the cancel exception.
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.ApplicationServices
{
    /// <summary>The running application: shared parameter file, object creation and the DocumentChanged event.</summary>
    public class Application
    {
        internal Application()
        {
        }

        public Autodesk.Revit.Creation.Application Create { get; } = new Autodesk.Revit.Creation.Application();

        /// <summary>The path of the shared parameter file.</summary>
        public string SharedParametersFilename { get; set; } = string.Empty;

        /// <summary>Raised (sender: this application) when a commit changed a document.</summary>
        public event EventHandler<DocumentChangedEventArgs> DocumentChanged;

        /// <summary>Reads the shared parameter file; null when none is set or it does not exist.</summary>
        public DefinitionFile OpenSharedParameterFile() =>
            File.Exists(SharedParametersFilename) ? new DefinitionFile(SharedParametersFilename) : null;

        internal void RaiseDocumentChanged(DocumentChangedEventArgs args)
        {
            DocumentChanged?.Invoke(this, args);
        }
    }

    /// <summary>The application as given to external applications at startup; its events are the Application's.</summary>
    public class ControlledApplication
    {
        private readonly Application mApplication;

        internal ControlledApplication(Application application)
        {
            mApplication = application;
        }

        public event EventHandler<DocumentChangedEventArgs> DocumentChanged
        {
            add { mApplication.DocumentChanged += value; }
            remove { mApplication.DocumentChanged -= value; }
        }
    }
}

namespace Autodesk.Revit.Creation
{
    /// <summary>Makes new API objects (Application.Create).</summary>
    public class Application
    {
        internal Application()
        {
        }

        public CategorySet NewCategorySet() => new CategorySet();

        /// <summary>A binding to the categories now in the set.</summary>
        public InstanceBinding NewInstanceBinding(CategorySet categorySet) => new InstanceBinding(categorySet.Items);

        public Options NewGeometryOptions() => new Options();
    }
}

namespace Autodesk.Revit.DB.Events
{
    /// <summary>The elements a commit added, deleted and modified.</summary>
    public class DocumentChangedEventArgs : EventArgs
    {
        private readonly ICollection<ElementId> mAdded;
        private readonly ICollection<ElementId> mDeleted;
        private readonly ICollection<ElementId> mModified;

        internal DocumentChangedEventArgs(ICollection<ElementId> added, ICollection<ElementId> deleted, ICollection<ElementId> modified)
        {
            mAdded = added;
            mDeleted = deleted;
            mModified = modified;
        }

        public ICollection<ElementId> GetAddedElementIds() => mAdded;

        public ICollection<ElementId> GetDeletedElementIds() => mDeleted;

        public ICollection<ElementId> GetModifiedElementIds() => mModified;
    }
}

namespace Autodesk.Revit.Attributes
{
    /// <summary>How a command's changes are wrapped in transactions.</summary>
    public enum TransactionMode
    {
        Automatic
    }

    /// <summary>When the model is regenerated during a command.</summary>
    public enum RegenerationOption
    {
        Manual
    }

    /// <summary>What a command records in the journal.</summary>
    public enum JournalingMode
    {
        NoCommandData
    }

    /// <summary>Declares a command's transaction mode.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode)
        {
            Mode = mode;
        }

        public TransactionMode Mode { get; }
    }

    /// <summary>Declares a command's regeneration option.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RegenerationAttribute : Attribute
    {
        public RegenerationAttribute(RegenerationOption option)
        {
            Option = option;
        }

        public RegenerationOption Option { get; }
    }

    /// <summary>Declares a command's journaling mode.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class JournalingAttribute : Attribute
    {
        public JournalingAttribute(JournalingMode mode)
        {
            Mode = mode;
        }

        public JournalingMode Mode { get; }
    }
}

namespace Autodesk.Revit.Exceptions
{
    /// <summary>Thrown when the user cancels an operation, e.g. a pick.</summary>
    public class OperationCanceledException : System.ApplicationException
    {
        public OperationCanceledException()
        {
        }
    }
}
