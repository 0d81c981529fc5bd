// Helpers the tests share: a copy of a sample model opened in the Revit stand-in, the add-in started as the
// host starts it, modal windows answered from inside their own message loop, and a reader for the review file.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LorviVia.BIMReview.Revit2013Addin;
using Xunit;

namespace BIMReview.Tests
{
    internal static class Sample
    {
        private static readonly string SamplesFolder = Path.GetFullPath(Path.Combine(
            Path.GetDirectoryName(typeof(Sample).Assembly.Location), "..", "..", "..", "stubs", "Revit", "Samples"));

        /// <summary>A fresh temporary folder, also made the current directory.</summary>
        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "bimreview-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Directory.SetCurrentDirectory(folder);
            return folder;
        }

        /// <summary>Opens a copy of a model file (a sample's name, or a path) as the host does.</summary>
        public static UIApplication Open(string model = "SampleModel.xml")
        {
            string copy = Path.Combine(NewFolder(), Path.GetFileName(model));
            File.Copy(Path.IsPathRooted(model) ? model : Path.Combine(SamplesFolder, model), copy);
            Autodesk.Revit.ApplicationServices.Application application = new Autodesk.Revit.ApplicationServices.Application();
            return new UIApplication(application, Document.Open(application, copy));
        }

        public static string SamplePath(string name)
        {
            return Path.Combine(SamplesFolder, name);
        }

        /// <summary>A copy of the sample model with count more copies of beam B1 (marks B1000, B1001, ...); returns its path.</summary>
        public static string WithBeamCopies(int count)
        {
            XDocument model = XDocument.Load(SamplePath("SampleModel.xml"));
            XElement beam = model.Root.Elements().Single(e => e.Elements("Parameter").Any(p => (string)p.Attribute("name") == "Mark" && (string)p.Attribute("value") == "B1"));
            for (int i = 0; i < count; i++)
            {
                XElement copy = new XElement(beam);
                copy.SetAttributeValue("id", 1000 + i);
                copy.SetAttributeValue("uniqueId", null);
                copy.Elements("Parameter").Single(p => (string)p.Attribute("name") == "Mark").SetAttributeValue("value", "B" + (1000 + i));
                model.Root.Add(copy);
            }
            string path = Path.Combine(NewFolder(), "ManyBeams.xml");
            model.Save(path);
            return path;
        }

        /// <summary>The element whose "Mark" parameter is the given text.</summary>
        public static Element ByMark(Document document, string mark)
        {
            return new FilteredElementCollector(document).WhereElementIsNotElementType().ToElements()
                .Single(e => e.ParametersMap.Contains("Mark") && e.ParametersMap["Mark"].AsString() == mark);
        }

        /// <summary>Starts the add-in as the host does; under Mono its ribbon fails on WPF and says so in a message box, closed here.</summary>
        public static BIMReviewApplication StartAddin(UIApplication uiApplication)
        {
            BIMReviewApplication application = new BIMReviewApplication();
            using (Modal.Answer<Form>(form => form.Close(), Modal.IsMessageBox))
            {
                application.OnStartup(new UIControlledApplication(uiApplication));
            }
            return application;
        }

        /// <summary>Raises Idling as the host does until no handler asks for more.</summary>
        public static void RunIdling(UIApplication uiApplication)
        {
            WaitFor(() => !uiApplication.RaiseIdling());
        }

        /// <summary>Pumps the message loop until the condition holds.</summary>
        public static void WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Application.DoEvents();
                Thread.Sleep(5);
                Assert.True(watch.Elapsed < TimeSpan.FromMinutes(1), "Timed out");
            }
        }

        /// <summary>Answers the details dialog with the sample server's connection: Windows authentication, or the
        /// sample SQL Server login when a password is given.</summary>
        public static IDisposable AnswerDetails(string database = "BIMProject", string password = null)
        {
            return Modal.Answer<BIMProjectDetailsForm>(form =>
            {
                form.ContractName = "C100";
                form.ServerName = "localhost";
                form.DatabaseName = database;
                form.Authentication = password == null ? "Windows Authentication" : "SQL Server Authentication";
                form.UserID = "bimproject";
                form.Password = password;
                Modal.Click(form, "mOKButtom");
            });
        }
    }

    internal static class Modal
    {
        public static bool IsMessageBox(Form form)
        {
            return form.GetType().Name == "MessageBoxForm";
        }

        /// <summary>Runs answer on the first visible form of type T as soon as one is shown, inside the loop that shows it.</summary>
        public static IDisposable Answer<T>(Action<T> answer, Func<T, bool> which = null) where T : Form
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 20 };
            timer.Tick += (sender, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (which == null || which(f)));
                if (form != null)
                {
                    timer.Stop();
                    form.BeginInvoke(answer, form);
                }
            };
            timer.Start();
            return timer;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static void Click(Control parent, string name)
        {
            Find<Button>(parent, name).PerformClick();
        }
    }

    /// <summary>Reads the review file that the export writes (layout: stubs/AC.Applications/StruWalkerDocument.cs).</summary>
    internal sealed class ReviewFile
    {
        public List<Dictionary<string, object>> Entities = new List<Dictionary<string, object>>();
        public List<Dictionary<string, object>> Assemblies = new List<Dictionary<string, object>>();
        public List<List<int>> AssemblyMembers = new List<List<int>>();
        public List<int> VertexCounts = new List<int>();

        public static ReviewFile Read(string path)
        {
            ReviewFile file = new ReviewFile();
            using (BinaryReader reader = new BinaryReader(File.OpenRead(path), Encoding.UTF8))
            {
                Assert.Equal("BIMR", new string(reader.ReadChars(4)));
                reader.ReadInt32();
                reader.ReadInt32();
                Assert.Equal(1, reader.ReadInt32());
                reader.ReadString();
                reader.ReadInt32();
                Skip(reader, 3 * 8);
                for (int count = reader.ReadInt32(), i = 0; i < count; i++)
                {
                    reader.ReadString();
                    reader.ReadString();
                }
                for (int count = reader.ReadInt32(), i = 0; i < count; i++)
                {
                    file.Entities.Add(ReadAttributes(reader));
                    Skip(reader, 4 + 16 * 8 + 4);
                    file.VertexCounts.Add(reader.ReadInt32());
                    Skip(reader, file.VertexCounts.Last() * 3 * 8);
                    for (int faces = reader.ReadInt32(), f = 0; f < faces; f++)
                    {
                        Skip(reader, reader.ReadInt32() * 4);
                    }
                }
                for (int count = reader.ReadInt32(), i = 0; i < count; i++)
                {
                    file.Assemblies.Add(ReadAttributes(reader));
                    file.AssemblyMembers.Add(Enumerable.Range(0, reader.ReadInt32()).Select(m => reader.ReadInt32()).ToList());
                    reader.ReadInt32();
                }
                Assert.Equal(reader.BaseStream.Length, reader.BaseStream.Position);
            }
            return file;
        }

        public Dictionary<string, object> Entity(string uniqueId)
        {
            return Entities.Single(e => (string)e["UniqueElementID"] == uniqueId);
        }

        private static Dictionary<string, object> ReadAttributes(BinaryReader reader)
        {
            Dictionary<string, object> attributes = new Dictionary<string, object>();
            for (int count = reader.ReadInt32(), i = 0; i < count; i++)
            {
                string name = reader.ReadString();
                switch (reader.ReadByte())
                {
                    case 0: attributes[name] = reader.ReadString(); break;
                    case 1: attributes[name] = reader.ReadInt32(); break;
                    case 3: attributes[name] = reader.ReadBoolean(); break;
                    default: attributes[name] = reader.ReadDouble(); break;
                }
            }
            return attributes;
        }

        private static void Skip(BinaryReader reader, int bytes)
        {
            reader.BaseStream.Seek(bytes, SeekOrigin.Current);
        }
    }
}
