// Stand-in for Revit 2013's API (Autodesk.Revit.UI.Selection): the document's current selection and picking an element.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Selection
{
    /// <summary>What PickObject lets the user pick.</summary>
    public enum ObjectType
    {
        Element = 1
    }

    /// <summary>The elements selected in a document; PickObject asks the user to pick one.</summary>
    public class Selection
    {
        /// <summary>Picks from the candidates without a window when set (tests); returning null cancels. Null shows the real dialog.</summary>
        internal static Func<IList<Element>, Element> Pick;

        private readonly Document mDocument;

        internal Selection(Document document)
        {
            mDocument = document;
            Elements = new ElementSet();
        }

        /// <summary>The current selection; the host keeps it in sync with its element list.</summary>
        public ElementSet Elements { get; private set; }

        /// <summary>Lets the user pick one model element; throws OperationCanceledException when cancelled.</summary>
        public Reference PickObject(ObjectType objectType)
        {
            IList<Element> candidates = mDocument.GetAllElements().Where(e => !(e is ElementType)).ToList();
            Element picked = Pick != null ? Pick(candidates) : ShowPickDialog(candidates);
            if (picked == null)
            {
                throw new Autodesk.Revit.Exceptions.OperationCanceledException();
            }
            return new Reference(picked.Id);
        }

        private static Element ShowPickDialog(IList<Element> candidates)
        {
            using (Form form = new Form())
            {
                form.Text = "Pick an element";
                form.StartPosition = FormStartPosition.CenterScreen;
                form.Size = new System.Drawing.Size(420, 420);
                ListBox list = new ListBox { Dock = DockStyle.Fill };
                foreach (Element element in candidates)
                {
                    list.Items.Add(element.Id.IntegerValue + "  " + (element.Category != null ? element.Category.Name : "") + "  " + element.Name);
                }
                FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                buttons.Controls.Add(cancel);
                buttons.Controls.Add(ok);
                list.DoubleClick += delegate { if (list.SelectedIndex >= 0) form.DialogResult = DialogResult.OK; };
                form.Controls.Add(list);
                form.Controls.Add(buttons);
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                return form.ShowDialog() == DialogResult.OK && list.SelectedIndex >= 0 ? candidates[list.SelectedIndex] : null;
            }
        }
    }
}
