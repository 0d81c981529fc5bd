// Stand-in for Revit.exe (Revit 2013's host program): the main window, listing the model and running the add-in's commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;

namespace RevitHost
{
    /// <summary>Lists the model's elements (the list's selection is the Revit selection), the selected element's
    /// parameters, one button per command, and raises Idling from a timer.</summary>
    internal sealed class HostForm : Form
    {
        private readonly UIApplication mUIApplication;
        private readonly Document mDocument;
        private readonly ListView mElements = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = true, HideSelection = false };
        private readonly ListView mParameters = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
        private readonly FlowLayoutPanel mButtons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
        private readonly List<Tuple<Button, IExternalCommandAvailability>> mCommands = new List<Tuple<Button, IExternalCommandAvailability>>();
        private readonly Timer mIdlingTimer = new Timer { Interval = 250 };
        private bool mRefreshing;
        private bool mBusy;

        internal HostForm(UIApplication uiApplication)
        {
            mUIApplication = uiApplication;
            mDocument = uiApplication.ActiveUIDocument.Document;
            Text = mDocument.Title + " - Revit";
            Width = 900;
            Height = 600;
            mElements.Columns.Add("Id", 70);
            mElements.Columns.Add("Category", 170);
            mElements.Columns.Add("Name", 200);
            mParameters.Columns.Add("Parameter", 170);
            mParameters.Columns.Add("Value", 200);
            mElements.SelectedIndexChanged += delegate { if (!mRefreshing) SelectionChanged(); };
            SplitContainer split = new SplitContainer { Dock = DockStyle.Fill };
            split.Panel1.Controls.Add(mElements);
            split.Panel2.Controls.Add(mParameters);
            Controls.Add(split);
            Controls.Add(mButtons);
            Button save = new Button { Text = "Save", AutoSize = true };
            save.Click += delegate { Run(mDocument.Save); };
            mButtons.Controls.Add(save);

            mUIApplication.Application.DocumentChanged += DocumentChanged;
            // As in Revit, Idling isn't raised while a modal window is open.
            mIdlingTimer.Tick += delegate { if (!Application.OpenForms.Cast<Form>().Any(form => form.Modal)) Run(() => mIdlingTimer.Interval = mUIApplication.RaiseIdling() ? 10 : 250); };
            Load += delegate { split.SplitterDistance = ClientSize.Width / 2; RefreshAll(); mIdlingTimer.Start(); };
            FormClosed += delegate { mIdlingTimer.Stop(); mUIApplication.Application.DocumentChanged -= DocumentChanged; };
        }

        /// <summary>Adds a button that runs a command class; its availability class (may be null) enables it.</summary>
        internal void AddCommand(string caption, Type commandType, Type availabilityType)
        {
            Button button = new Button { Text = caption, AutoSize = true };
            button.Click += delegate { Run(() => RunCommand(commandType)); RefreshAll(); };
            mButtons.Controls.Add(button);
            mCommands.Add(Tuple.Create(button, availabilityType == null ? null : (IExternalCommandAvailability)Activator.CreateInstance(availabilityType)));
        }

        private void RunCommand(Type commandType)
        {
            IExternalCommand command = (IExternalCommand)Activator.CreateInstance(commandType);
            string message = "";
            // Revit lets a failing command add elements to this set so that they are highlighted,
            // but here a new empty set is passed each time and anything the command adds is never
            // read.
            Result result = command.Execute(new ExternalCommandData(mUIApplication), ref message, new ElementSet());
            if (result == Result.Succeeded)
            {
                mDocument.CommitChanges();
            }
            else if (result == Result.Failed)
            {
                MessageBox.Show(this, message, Text);
            }
        }

        // Runs UI work once at a time (modal dialogs pump the timer), reporting an exception in a message box.
        private void Run(Action action)
        {
            if (mBusy)
            {
                return;
            }
            mBusy = true;
            try
            {
                action();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.ToString(), Text);
            }
            finally
            {
                mBusy = false;
            }
        }

        private void DocumentChanged(object sender, DocumentChangedEventArgs args)
        {
            if (InvokeRequired)
            {
                BeginInvoke((Action)RefreshAll);
            }
            else
            {
                RefreshAll();
            }
        }

        // Reloads the element list, keeping the elements of the Revit selection selected.
        private void RefreshAll()
        {
            HashSet<int> selected = new HashSet<int>(mUIApplication.ActiveUIDocument.Selection.Elements.Select(e => e.Id.IntegerValue));
            mRefreshing = true;
            mElements.BeginUpdate();
            mElements.Items.Clear();
            foreach (Element element in mDocument.GetAllElements().Where(e => !(e is ElementType)))
            {
                string category = element.Category != null ? element.Category.Name : "";
                ListViewItem item = mElements.Items.Add(new ListViewItem(new[] { element.Id.IntegerValue.ToString(), category, element.Name }) { Tag = element });
                item.Selected = selected.Contains(element.Id.IntegerValue);
            }
            mElements.EndUpdate();
            mRefreshing = false;
            SelectionChanged();
        }

        // Copies the list's selection into the Revit selection, shows the first selected element's parameters and
        // re-checks the commands' availability.
        private void SelectionChanged()
        {
            ElementSet selection = mUIApplication.ActiveUIDocument.Selection.Elements;
            selection.Clear();
            CategorySet categories = new CategorySet();
            foreach (ListViewItem item in mElements.SelectedItems)
            {
                Element element = (Element)item.Tag;
                selection.Insert(element);
                if (element.Category != null)
                {
                    categories.Insert(element.Category);
                }
            }

            mParameters.BeginUpdate();
            mParameters.Items.Clear();
            if (mElements.SelectedItems.Count > 0)
            {
                foreach (Parameter parameter in ((Element)mElements.SelectedItems[0].Tag).Parameters)
                {
                    mParameters.Items.Add(new ListViewItem(new[] { parameter.Definition.Name, parameter.DisplayValue }));
                }
            }
            mParameters.EndUpdate();

            foreach (Tuple<Button, IExternalCommandAvailability> command in mCommands)
            {
                command.Item1.Enabled = command.Item2 == null || command.Item2.IsCommandAvailable(mUIApplication, categories);
            }
        }
    }
}
