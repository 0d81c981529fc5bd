// Stand-in for Revit 2013's API (Autodesk.Revit.UI): TaskDialog, a modal Windows Forms dialog with command links.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.Revit.UI
{
    /// <summary>Icon shown in a task dialog.</summary>
    public enum TaskDialogIcon
    {
        TaskDialogIconNone = 0
    }

    /// <summary>Identifies a command link of a task dialog.</summary>
    public enum TaskDialogCommandLinkId
    {
        CommandLink1 = 1001,
        CommandLink2 = 1002,
        CommandLink3 = 1003
    }

    /// <summary>What the user chose in a task dialog.</summary>
    public enum TaskDialogResult
    {
        Cancel = 2,
        CommandLink1 = 1001,
        CommandLink2 = 1002,
        CommandLink3 = 1003
    }

    /// <summary>A modal dialog with an instruction and one button per command link.</summary>
    public class TaskDialog
    {
        /// <summary>Answers Show() without a window when set (tests); null shows the real dialog.</summary>
        internal static Func<TaskDialog, TaskDialogResult> Answer;

        internal readonly SortedDictionary<TaskDialogCommandLinkId, string> CommandLinks = new SortedDictionary<TaskDialogCommandLinkId, string>();

        public TaskDialog(string title)
        {
            Title = title;
        }

        public string Title { get; private set; }
        public TaskDialogIcon MainIcon { get; set; }
        public string MainInstruction { get; set; }

        /// <summary>Adds (or replaces) a command link.</summary>
        public void AddCommandLink(TaskDialogCommandLinkId id, string mainContent)
        {
            CommandLinks[id] = mainContent;
        }

        /// <summary>Shows the dialog modally; returns the chosen link, or Cancel when it is closed.</summary>
        public TaskDialogResult Show()
        {
            if (Answer != null)
            {
                return Answer(this);
            }
            TaskDialogResult result = TaskDialogResult.Cancel;
            using (Form form = new Form())
            {
                form.Text = Title;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.MinimizeBox = form.MaximizeBox = false;
                form.AutoSize = true;
                form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                FlowLayoutPanel panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(12) };
                panel.Controls.Add(new Label { Text = MainInstruction, AutoSize = true, MaximumSize = new System.Drawing.Size(400, 0) });
                foreach (KeyValuePair<TaskDialogCommandLinkId, string> link in CommandLinks)
                {
                    TaskDialogResult linkResult = (TaskDialogResult)link.Key;
                    Button button = new Button { Text = link.Value, Width = 400, Height = 32, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
                    button.Click += delegate { result = linkResult; form.Close(); };
                    panel.Controls.Add(button);
                }
                form.Controls.Add(panel);
                form.ShowDialog();
            }
            return result;
        }
    }
}
