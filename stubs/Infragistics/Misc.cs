// Stand-in for Infragistics.Win.Misc (Infragistics Windows Forms): label and button, rebuilt on Windows Forms.
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    /// <summary>A label that draws its <see cref="Appearance"/>: background image, an image at the left and aligned text.</summary>
    public class UltraLabel : Label
    {
        private Appearance mAppearance;
        private Image mImage;

        public Appearance Appearance
        {
            get { return mAppearance; }
            set
            {
                mAppearance = value;
                mImage = value == null ? null : value.Image as Image ?? (value.Image as Icon)?.ToBitmap();
                if (value == null) return;
                Font = value.FontData.ToFont(Font);
                BackgroundImage = value.ImageBackground;
                BackgroundImageLayout = ImageLayout.Stretch;
                Invalidate();
            }
        }

        /// <summary>Size the appearance's image is drawn at.</summary>
        public Size ImageSize { get; set; } = new Size(16, 16);

        protected override void OnPaint(PaintEventArgs e)
        {
            if (mAppearance == null)
            {
                base.OnPaint(e);
                return;
            }
            Rectangle text = ClientRectangle;
            if (mImage != null)
            {
                e.Graphics.DrawImage(mImage, 2, (Height - ImageSize.Height) / 2, ImageSize.Width, ImageSize.Height);
                text = new Rectangle(ImageSize.Width + 6, 0, Width - ImageSize.Width - 6, Height);
            }
            TextFormatFlags flags = TextFormatFlags.WordBreak;
            if (mAppearance.TextHAlignAsString == "Center") flags |= TextFormatFlags.HorizontalCenter;
            if (mAppearance.TextHAlignAsString == "Right") flags |= TextFormatFlags.Right;
            if (mAppearance.TextVAlignAsString == "Middle") flags |= TextFormatFlags.VerticalCenter;
            if (mAppearance.TextVAlignAsString == "Bottom") flags |= TextFormatFlags.Bottom;
            TextRenderer.DrawText(e.Graphics, Text, Font, text, ForeColor, flags);
        }
    }

    /// <summary>A push button; Click and DialogResult work as on a Windows Forms button.</summary>
    public class UltraButton : Button
    {
    }
}
