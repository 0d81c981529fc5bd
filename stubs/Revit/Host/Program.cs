// Stand-in for Revit.exe (Revit 2013's host program): opens a model file, loads the add-ins of a manifest and runs them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace RevitHost
{
    /// <summary>Entry point: Revit.exe &lt;add-in manifest&gt; &lt;model file&gt;.</summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("Usage: Revit.exe <add-in manifest (.addin)> <model file (.xml)>");
                return 1;
            }
            System.Windows.Forms.Application.EnableVisualStyles();
            RevitApplication application = new RevitApplication();
            Document document = Document.Open(application, Path.GetFullPath(args[1]));
            UIApplication uiApplication = new UIApplication(application, document);
            UIControlledApplication controlledApplication = new UIControlledApplication(uiApplication);
            HostForm form = new HostForm(uiApplication);

            List<IExternalApplication> started = new List<IExternalApplication>();
            string manifestFolder = Path.GetDirectoryName(Path.GetFullPath(args[0]));
            // Add-ins bring their own dependencies: one that isn't found at the version asked for is loaded
            // from the add-ins' folder (e.g. the reader that their resources name).
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                string path = Path.Combine(manifestFolder, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(path) ? Assembly.LoadFrom(path) : null;
            };
            foreach (XElement addIn in XDocument.Load(args[0]).Root.Elements("AddIn"))
            {
                Assembly assembly = Assembly.LoadFrom(Path.Combine(manifestFolder, (string)addIn.Element("Assembly")));
                Type type = assembly.GetType((string)addIn.Element("FullClassName"), true);
                if ((string)addIn.Attribute("Type") == "Application")
                {
                    IExternalApplication externalApplication = (IExternalApplication)Activator.CreateInstance(type);
                    externalApplication.OnStartup(controlledApplication);
                    started.Add(externalApplication);
                }
                else
                {
                    string availabilityName = (string)addIn.Element("AvailabilityClassName");
                    Type availability = string.IsNullOrEmpty(availabilityName) ? null : assembly.GetType(availabilityName, true);
                    form.AddCommand((string)addIn.Element("Text") ?? (string)addIn.Element("Name"), type, availability);
                }
            }

            System.Windows.Forms.Application.Run(form);
            foreach (IExternalApplication externalApplication in started)
            {
                externalApplication.OnShutdown(controlledApplication);
            }
            return 0;
        }
    }
}
