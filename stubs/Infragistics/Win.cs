// Stand-in for Infragistics.Win (Infragistics Windows Forms): appearances, value-list items and the shared enums
// that the add-in's two forms use, rebuilt on Windows Forms.
using System.Drawing;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("BIMReview.Tests")]

namespace Infragistics.Win
{
    /// <summary>True, False, or the default of the owner.</summary>
    public enum DefaultableBoolean { Default, True, False }

    /// <summary>Combo editor style; DropDown lets the user type as well as pick.</summary>
    public enum DropDownStyle { DropDown }

    /// <summary>Background gradient direction.</summary>
    public enum GradientStyle { Vertical, Horizontal, Elliptical }

    /// <summary>How a colour's transparency is chosen.</summary>
    public enum Alpha { Transparent, UseAlphaLevel }

    /// <summary>Border drawn around an element.</summary>
    public enum UIElementBorderStyle { Default, Solid }

    /// <summary>Look of grid headers.</summary>
    public enum HeaderStyle { WindowsVista }

    /// <summary>Horizontal alignment of an image.</summary>
    public enum HAlign { Left }

    /// <summary>Font settings of an <see cref="Appearance"/>; unset parts come from the control's font.</summary>
    public class FontData
    {
        public string Name { get; set; }
        public float SizeInPoints { get; set; }
        public string BoldAsString { get; set; }
        public string UnderlineAsString { get; set; }

        internal Font ToFont(Font baseFont)
        {
            FontStyle style = baseFont.Style;
            if (BoldAsString == "True") style |= FontStyle.Bold;
            if (UnderlineAsString == "True") style |= FontStyle.Underline;
            return new Font(Name ?? baseFont.Name, SizeInPoints > 0 ? SizeInPoints : baseFont.SizeInPoints, style);
        }
    }

    /// <summary>Colours, font, images and text alignment of an element.</summary>
    public class Appearance
    {
        public FontData FontData { get; } = new FontData();
        /// <summary>An image or icon drawn beside the text.</summary>
        public object Image { get; set; }
        public Image ImageBackground { get; set; }
        public HAlign ImageHAlign { get; set; }
        /// <summary>"Left", "Center" or "Right".</summary>
        public string TextHAlignAsString { get; set; }
        /// <summary>"Top", "Middle" or "Bottom".</summary>
        public string TextVAlignAsString { get; set; }
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public Alpha BackColorAlpha { get; set; }
        public short AlphaLevel { get; set; }
        public Alpha BorderAlpha { get; set; }
        public Color BorderColor { get; set; }
        public Color ForeColor { get; set; }
    }

    /// <summary>An entry of a combo editor's list: the value it stands for and the text shown.</summary>
    public class ValueListItem
    {
        public object DataValue { get; set; }
        public string DisplayText { get; set; }

        public override string ToString()
        {
            return DisplayText ?? (DataValue == null ? string.Empty : DataValue.ToString());
        }
    }

    /// <summary>The items of a combo editor.</summary>
    public class ValueListItemsCollection
    {
        private readonly System.Windows.Forms.ComboBox.ObjectCollection mItems;

        internal ValueListItemsCollection(System.Windows.Forms.ComboBox.ObjectCollection items)
        {
            mItems = items;
        }

        public void AddRange(ValueListItem[] items)
        {
            mItems.AddRange(items);
        }
    }
}

namespace Infragistics.Win.UltraWinScrollBar
{
    /// <summary>Scroll bar look.</summary>
    public enum ScrollBarViewStyle { Office2007 }

    /// <summary>Appearances of a grid's scroll bars; kept, the grid uses the system scroll bars.</summary>
    public class ScrollBarLook
    {
        public Appearance AppearanceHorizontal { get; set; }
        public Appearance AppearanceVertical { get; set; }
        public Appearance ButtonAppearanceHorizontal { get; set; }
        public Appearance ButtonAppearanceVertical { get; set; }
        public Appearance ThumbAppearanceHorizontal { get; set; }
        public Appearance ThumbAppearanceVertical { get; set; }
        public Appearance TrackAppearanceHorizontal { get; set; }
        public Appearance TrackAppearanceVertical { get; set; }
        public ScrollBarViewStyle ViewStyle { get; set; }
    }
}
