// Stand-in for Revit 2013's API (Autodesk.Revit.UI): the interfaces add-ins implement and what commands are given.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    /// <summary>Outcome of a command or of an application's startup/shutdown.</summary>
    public enum Result
    {
        Failed = -1,
        Succeeded = 0,
        Cancelled = 1
    }

    /// <summary>An add-in loaded at startup.</summary>
    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    /// <summary>An add-in command run from a button.</summary>
    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    /// <summary>Decides whether a command's button is enabled.</summary>
    public interface IExternalCommandAvailability
    {
        bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories);
    }

    /// <summary>What a command is given when it runs.</summary>
    public class ExternalCommandData
    {
        internal ExternalCommandData(UIApplication application)
        {
            Application = application;
        }

        /// <summary>The running UI application.</summary>
        public UIApplication Application { get; private set; }
    }
}
