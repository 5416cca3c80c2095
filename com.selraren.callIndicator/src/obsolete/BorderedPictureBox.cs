/*
 * Shows a one-pixel border on any chosen sides of a PictureBox by painting those lines into a
 * bitmap that becomes its BackgroundImage. The bitmap is drawn only when BorderSides changes,
 * using the BorderColor and size at that moment. Changing the color or resizing later leaves the
 * old drawing until the sides change again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace com.selraren.callIndicator.obsolete
{
    public class BorderedPictureBox : PictureBox
    {
        private Border borderSides;
        private IContainer components;

        /// <summary>
        /// Values combine as bits, e.g. Top | Left is 0x09 and draws two lines.
        /// </summary>
        [Flags]
        public enum Border
        {
            None = 0,
            Top = 0x01,
            Right = 0x02,
            Buttom = 0x04,
            Left = 0x08
        }

        public BorderedPictureBox()
        {
            InitializeComponent();
            BorderColor = Color.Black;
        }

        public Color BorderColor { get; set; }
        public Border BorderSides
        {
            get
            {
                return borderSides;
            }
            set
            {
                if (borderSides != value)
                {
                    borderSides = value;

                    // The bitmap matches the control's current size, and Bitmap throws
                    // ArgumentException for a zero width or height. The control therefore needs a
                    // nonzero size whenever the sides change.
                    Image image = new Bitmap(Width, Height);
                    using (Graphics g = Graphics.FromImage(image))
                    {
                        using (Pen pen = new Pen(BorderColor, 1))
                        {
                            if ((borderSides & Border.Top) == Border.Top)
                            {
                                // Lines end at Width - 1 and Height - 1, the last pixel column and
                                // row; with Width 50 the right line sits at x = 49.
                                g.DrawLine(pen, 0, 0, Width - 1, 0);
                            }
                            if ((borderSides & Border.Right) == Border.Right)
                            {
                                g.DrawLine(pen, Width - 1, 0, Width - 1, Height - 1);
                            }
                            if ((borderSides & Border.Buttom) == Border.Buttom)
                            {
                                g.DrawLine(pen, 0, Height - 1, Width - 1, Height - 1);
                            }
                            if ((borderSides & Border.Left) == Border.Left)
                            {
                                g.DrawLine(pen, 0, 0, 0, Height - 1);
                            }
                        }
                    }
                    // The bitmap drawn for the previous sides is released.
                    Image oldImage = BackgroundImage;
                    BackgroundImage = image;
                    if (oldImage != null)
                    {
                        oldImage.Dispose();
                    }
                }
            }
        }
        protected override void Dispose(bool disposing)
        {
            // The components container is released only on an explicit Dispose, not from a
            // finalizer.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
