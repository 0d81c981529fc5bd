// Stand-in for Revit 2013's API (Autodesk.Revit.UI): the UI application, the UI document and the startup application.
using System;
using System.Collections.Generic;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.UI
{
    /// <summary>The running session as seen by commands: the application and its active document.</summary>
    public class UIApplication
    {
        internal UIApplication(Application application, Document document)
        {
            Application = application;
            if (document != null)
            {
                ActiveUIDocument = new UIDocument(this, document);
            }
        }

        /// <summary>The database-level application.</summary>
        public Application Application { get; private set; }

        /// <summary>The active document, or null when none is open.</summary>
        public UIDocument ActiveUIDocument { get; private set; }

        /// <summary>Raised repeatedly on the UI thread while the host is idle.</summary>
        public event EventHandler<IdlingEventArgs> Idling;

        /// <summary>Raises Idling once (sender: this); true when a handler asked to be raised again without delay.</summary>
        internal bool RaiseIdling()
        {
            EventHandler<IdlingEventArgs> handlers = Idling;
            if (handlers == null)
            {
                return false;
            }
            IdlingEventArgs args = new IdlingEventArgs();
            handlers(this, args);
            return args.RaiseWithoutDelay;
        }
    }

    /// <summary>The application given to external applications at startup and shutdown.</summary>
    public class UIControlledApplication
    {
        private readonly UIApplication mUIApplication;
        private readonly List<RibbonPanel> mPanels = new List<RibbonPanel>();

        internal UIControlledApplication(UIApplication uiApplication)
        {
            mUIApplication = uiApplication;
            ControlledApplication = new ControlledApplication(uiApplication.Application);
        }

        /// <summary>The database-level application events.</summary>
        public ControlledApplication ControlledApplication { get; private set; }

        /// <summary>The same event as UIApplication.Idling.</summary>
        public event EventHandler<IdlingEventArgs> Idling
        {
            add { mUIApplication.Idling += value; }
            remove { mUIApplication.Idling -= value; }
        }

        /// <summary>Adds a panel to the Add-Ins tab; the name must be unused.</summary>
        public RibbonPanel CreateRibbonPanel(string panelName)
        {
            if (mPanels.Exists(p => p.Name == panelName))
            {
                throw new ArgumentException("A ribbon panel named '" + panelName + "' already exists.");
            }
            RibbonPanel panel = new RibbonPanel(panelName);
            mPanels.Add(panel);
            return panel;
        }
    }

    /// <summary>An open document in the UI, with its selection.</summary>
    public class UIDocument
    {
        internal UIDocument(UIApplication application, Document document)
        {
            Application = application;
            Document = document;
            Selection = new Selection.Selection(document);
        }

        /// <summary>The UI application this document belongs to.</summary>
        public UIApplication Application { get; private set; }

        /// <summary>The database document.</summary>
        public Document Document { get; private set; }

        /// <summary>The current selection of this document.</summary>
        public Selection.Selection Selection { get; private set; }
    }
}
