// Stand-in for Infragistics.Win.UltraWinEditors (Infragistics Windows Forms): text editor, combo editor and picture
// box, rebuilt on Windows Forms.
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    /// <summary>A single-line text editor (Text, PasswordChar as on a text box).</summary>
    public class UltraTextEditor : TextBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A combo box whose items are <see cref="ValueListItem"/>s; <see cref="Value"/> is the chosen item's DataValue.</summary>
    public class UltraComboEditor : ComboBox, ISupportInitialize
    {
        public UltraComboEditor()
        {
            Items = new ValueListItemsCollection(base.Items);
        }

        public new ValueListItemsCollection Items { get; }

        /// <summary>Kept; the combo box's own style is already DropDown (type or pick).</summary>
        public new DropDownStyle DropDownStyle { get; set; }

        /// <summary>
        /// The DataValue of the selected item (or of the item whose text was typed), else the typed text. Setting it
        /// selects the item with that DataValue, or shows the value as text when no item has it.
        /// </summary>
        public object Value
        {
            get
            {
                ValueListItem item = SelectedItem as ValueListItem ?? ValueItems.FirstOrDefault(i => i.ToString() == Text);
                return item != null ? item.DataValue : Text;
            }
            set
            {
                SelectedItem = ValueItems.FirstOrDefault(i => Equals(i.DataValue, value));
                if (SelectedItem == null) Text = value == null ? string.Empty : value.ToString();
            }
        }

        private System.Collections.Generic.IEnumerable<ValueListItem> ValueItems
        {
            get { return base.Items.OfType<ValueListItem>(); }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A picture box that shows its image scaled to fit, with an optional solid border.</summary>
    public class UltraPictureBox : PictureBox
    {
        private UIElementBorderStyle mBorderStyle;

        public UltraPictureBox()
        {
            SizeMode = PictureBoxSizeMode.Zoom;
        }

        public new UIElementBorderStyle BorderStyle
        {
            get { return mBorderStyle; }
            set
            {
                mBorderStyle = value;
                base.BorderStyle = value == UIElementBorderStyle.Solid ? System.Windows.Forms.BorderStyle.FixedSingle : System.Windows.Forms.BorderStyle.None;
            }
        }

        /// <summary>Kept; no shadow is drawn.</summary>
        public Color BorderShadowColor { get; set; }
    }
}
