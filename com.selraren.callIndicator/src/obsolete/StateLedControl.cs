/*
 * Shows each state item of the base control as a tinted copy of one template image, laid out in a
 * flow panel, with borders outlining runs of adjacent items that share a group. Each color in the
 * base color collection gets one tinted bitmap, and an item's State picks which bitmap it shows. A
 * change to the state collection rebuilds every picture box in item order and recomputes borders.
 * A single state change only swaps that item's image. A resize recomputes how many items fit per
 * row, and the border logic uses that count to turn a list index into grid neighbours.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Diagnostics;
using System.ComponentModel;

namespace com.selraren.callIndicator.obsolete
{
	public class StateLedControl : StateBaseControl
	{

		/// <summary>
		/// One tinted bitmap per color, indexed by an item's State value; null when there is no
		/// template.
		/// </summary>
		private Bitmap[] images;
		/// <summary>
		/// Columns of the grid as the border logic sees it, taken from the control width in
		/// OnSizeChanged rather than from NumberOfXItems.
		/// </summary>
		private int itemsPerLine;
		private int itemsPerColumn;
		

		public StateLedControl()
		{
			// Must run first, because the template comes from imageList and the resize handling
			// reads flowLayoutPanel.
			InitializeComponent();
			
			ImagePadding = 3;
			NumberOfXItems = 0;
			TemplateImage = imageList.Images[0];
			GroupBorderColor = Color.Black;
			// Sets itemsPerLine from the designed size, so states added before the first resize
			// get their borders.
			OnSizeChanged(EventArgs.Empty);
		}

		#region Properties
		private Image templateImage;
		/// <summary>
		/// Setting it rebuilds the tinted bitmaps and refreshes existing boxes; setting it to null
		/// clears the bitmaps.
		/// </summary>
		public Image TemplateImage
		{
			get
			{
				return templateImage;
			}
			set
			{
				templateImage = value;
				OnColorCollectionChanged();
			}
		}

		public Color GroupBorderColor
		{
			get; set;
		}

		/// <summary>
		/// Pixels added on every side of the template, read when boxes are built and sizes
		/// computed, so changing it only affects later rebuilds.
		/// </summary>
		public int ImagePadding
		{
			get; set;
		}


		/// <summary>
		/// -1 fits as many items per row as the width allows, 0 picks a row length from the item
		/// count, and a positive value is used as given; GetPreferredSize writes its result back
		/// here, so the automatic modes apply only to the first call.
		/// </summary>
		public int NumberOfXItems
		{
			get; set;
		}
		#endregion


		#region Gui
		public override Size GetPreferredSize(Size proposedSize)
		{
			int numberOfItemsPerLine;
			int tw = this.TemplateImage.Width + 2*this.ImagePadding;

			if(NumberOfXItems == -1)
			{
				int totalWidth = this.Size.Width;
				numberOfItemsPerLine =  totalWidth / tw;
			}
			else if(NumberOfXItems == 0)
			{
				// Picks the largest row length from 16 down to 2 that divides the count exactly;
				// e.g. 18 items gives 9 per row, while 17 finds no divisor and keeps 16, giving
				// two rows.
				int numItems = 16;
				if(numItems > this.flowLayoutPanel.Controls.Count)
				{
					numItems = this.flowLayoutPanel.Controls.Count;
				}

				numberOfItemsPerLine = numItems;
				for(int i=numItems; i>=2; i--)
				{
					if(this.flowLayoutPanel.Controls.Count / i * i == this.flowLayoutPanel.Controls.Count)
					{
						numberOfItemsPerLine = i;
						break;
					}
				}
			}
			else
			{
				numberOfItemsPerLine = NumberOfXItems;
			}

			// With no items the row length is 0 at this point, so it is raised to 1 to avoid
			// dividing by zero below.
			if(numberOfItemsPerLine < 1)
			{
				numberOfItemsPerLine=1;
			}
			NumberOfXItems = numberOfItemsPerLine;



			int th = this.TemplateImage.Height + 2*this.ImagePadding;
			// Ceiling division; e.g. 10 items at 4 per row gives (10+3)/4 = 3 rows.
			int numItemsPerColumn = (this.flowLayoutPanel.Controls.Count + numberOfItemsPerLine - 1) / numberOfItemsPerLine;
		
			if(numItemsPerColumn < 1)
			{
				numItemsPerColumn=1;
			}

			return new Size(tw * numberOfItemsPerLine, th * numItemsPerColumn);
		}
		#endregion


		#region State handling
		/// <summary>
		/// Re-applies images after the bitmap set is rebuilt; controls without a StateItem tag or
		/// that are not picture boxes are skipped.
		/// </summary>
		private void UpdatePictureBoxes()
		{
			if(this.flowLayoutPanel != null)
			{
				foreach(Control control in this.flowLayoutPanel.Controls)
				{
					StateItem item = control.Tag as StateItem;
					if(item != null)
					{
						PictureBox pictureBox = control as PictureBox;
						if(pictureBox != null)
						{
							SetImage(pictureBox, item.State);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the first control tagged with the item, or null if none is, or if that control
		/// is not a PictureBox.
		/// </summary>
		private PictureBox FindPictureBox(StateItem item)
		{
			foreach(Control control in this.flowLayoutPanel.Controls)
			{
				StateItem tagItem = control.Tag as StateItem;
				if(tagItem == item)
				{
					return (control as PictureBox);
				}
			}

			return null;
		}
		#endregion


		#region Image handling
		/// <summary>
		/// A state outside the bitmap range, or a missing bitmap set, leaves the box's current
		/// image unchanged; e.g. state 3 with three colors.
		/// </summary>
		void SetImage (PictureBox pictureBox, int state)
		{
			if(images!=null && state >= 0 && state < images.Length)
			{
				pictureBox.Image = images[state];
			}
		}
		#endregion


		#region collection changed / state changed
		
		protected override void OnStateCollectionChanged ()
		{
			base.OnStateCollectionChanged ();

			// Rebuilds one picture box per state item in order, so a control's index in the panel
			// matches its item's index in states, which GetNeighbour relies on. The old boxes are
			// disposed.
			Control[] oldPictureBoxes = new Control[this.flowLayoutPanel.Controls.Count];
			this.flowLayoutPanel.Controls.CopyTo(oldPictureBoxes, 0);
			this.flowLayoutPanel.Controls.Clear();
			foreach(Control oldPictureBox in oldPictureBoxes)
			{
				oldPictureBox.Dispose();
			}

			// Without a template no boxes are created, so the panel stays empty.
			if(this.TemplateImage!=null)
			{
				foreach(StateItem item in this.states)
				{
					BorderedPictureBox pictureBox = new BorderedPictureBox();
					pictureBox.BorderStyle = BorderStyle.None;
					pictureBox.BorderColor = this.GroupBorderColor;
					// Only a starting value; SetGroupBorders below replaces it from the
					// neighbours.
					pictureBox.BorderSides = BorderedPictureBox.Border.Right;
					pictureBox.Size = new Size(this.TemplateImage.Size.Width + 2*this.ImagePadding, this.TemplateImage.Size.Height + 2*this.ImagePadding	);
					pictureBox.Margin = new Padding(0);
					pictureBox.Padding = new Padding(this.ImagePadding, this.ImagePadding, this.ImagePadding, this.ImagePadding);
					pictureBox.Tag = item;
					SetImage(pictureBox, item.State);
					this.flowLayoutPanel.Controls.Add(pictureBox);
				}

				// Borders use itemsPerLine, which the constructor and OnSizeChanged set from the
				// width.
				SetGroupBorders();
			}
		}



		/// <summary>
		/// Updates just the affected box instead of rebuilding the panel.
		/// </summary>
		protected override void OnStateChanged (StateItem stateItem)
		{
			base.OnStateChanged (stateItem);
			PictureBox pictureBox = FindPictureBox(stateItem);
			if(pictureBox != null)
			{
				SetImage(pictureBox, stateItem.State);
			}
		}
		

		protected override void OnColorCollectionChanged ()
		{
			base.OnColorCollectionChanged ();

			if( TemplateImage != null )
			{
				List<Bitmap> list = new List<Bitmap> ();
				foreach (Color color in colors) {
					list.Add (Tint (TemplateImage, color));
				}
				this.images = list.ToArray ();
				UpdatePictureBoxes ();
			}
			else
			{
				this.images = null;
			}
		}
		
		protected override void OnSizeChanged (EventArgs e)
		{
			base.OnSizeChanged (e);

			if(this.TemplateImage!=null)
			{
				int totalWidth = this.Size.Width;
				int dx = TemplateImage.Width + 2*this.ImagePadding;
				// E.g. width 100 with a 16-pixel template and padding 3 gives 100 / 22 = 4 items
				// per row.
				int numberOfItemsPerLine =  totalWidth / dx;

				if(numberOfItemsPerLine < 1)
				{
					numberOfItemsPerLine=1;
				}

				int numItemsPerColumn = (this.flowLayoutPanel.Controls.Count + numberOfItemsPerLine - 1) / numberOfItemsPerLine;
				
				if(numItemsPerColumn < 1)
				{
					numItemsPerColumn=1;
				}

				itemsPerLine = numberOfItemsPerLine;
				itemsPerColumn = numItemsPerColumn;

				SetGroupBorders();
			}
		}

		/// <summary>
		/// Treats the states list as a row-major grid with itemsPerLine columns and returns the
		/// item touching the given side, or null at a grid edge. Only single sides are valid.
		/// </summary>
		StateItem GetNeighbour(int index, BorderedPictureBox.Border borderSide)
		{
			StateItem neighbour = null;
			switch (borderSide)
			{
				case BorderedPictureBox.Border.Top:
				{
					if(index - this.itemsPerLine >= 0)
					{
						neighbour = this.states[index - this.itemsPerLine];
					}
				}
				break;
				case BorderedPictureBox.Border.Right:
				{
					if(index + 1 < this.states.Count)
					{
						// Stops wrapping onto the next row: with 4 per row, index 3 has 3 % 4 = 3,
						// which is not below 3, so it has no right neighbour.
						if(index % itemsPerLine < itemsPerLine - 1)
						{
							neighbour = this.states[index+1];
						}
					}
				}
				break;
				case BorderedPictureBox.Border.Buttom:
				{
					if(index + this.itemsPerLine < this.states.Count)
					{
						neighbour = this.states[index + this.itemsPerLine];
					}
				}
				break;
				case BorderedPictureBox.Border.Left:
				{
					if(index-1 >= 0)
					{
						if(index % itemsPerLine > 0)
						{
							neighbour = this.states[index-1];
						}
					}
				}
				break;
				default:
				{
					Debug.Assert(false, "GetNeighbour should not be called with compound border");
				}
				break;
			}
			return neighbour;
		}


		void SetGroupBorders()
		{
			int index=0;
			// The index counts every control, tagged or not, so it stays aligned with the position
			// in states that GetNeighbour expects.
			foreach(Control control in this.flowLayoutPanel.Controls)
			{
				StateItem stateItem = control.Tag as StateItem;
				BorderedPictureBox borderedPictureBox = control as BorderedPictureBox;
				if(borderedPictureBox != null && stateItem != null)
				{
					BorderedPictureBox.Border borderSides = BorderedPictureBox.Border.None;
					borderSides |= CheckNeighbour(index, stateItem.Group, BorderedPictureBox.Border.Top);
					borderSides|= CheckNeighbour(index, stateItem.Group, BorderedPictureBox.Border.Right);
					borderSides |= CheckNeighbour(index, stateItem.Group, BorderedPictureBox.Border.Buttom);
					borderSides |= CheckNeighbour(index, stateItem.Group, BorderedPictureBox.Border.Left);
					borderedPictureBox.BorderSides = borderSides;
				}
				index++;
			}
		}

		/// <summary>
		/// Returns the side to draw: at a grid edge the side is kept, toward the same group nothing
		/// is drawn, and toward a different group only Right and Buttom are kept. Each boundary
		/// between groups is therefore drawn once; e.g. items 0 and 1 in different groups on one
		/// row: item 0 draws Right, item 1 draws no Left.
		/// </summary>
		BorderedPictureBox.Border CheckNeighbour(int i, int group, BorderedPictureBox.Border border)
		{
			StateItem neighbour = GetNeighbour(i, border);
			if(neighbour != null)
			{
				if(neighbour.Group == group)
				{
					border = BorderedPictureBox.Border.None;
				}
				else
				{
					border = (border == BorderedPictureBox.Border.Top || border == BorderedPictureBox.Border.Left)? BorderedPictureBox.Border.None : border;
				}
			}

			return border;
		}
		#endregion


		#region Helpers
		static Bitmap Tint (Image original, Color c)
		{
			// Draws the template onto a new blank bitmap, so the tinted pixels replace the
			// original ones and the shared template stays untouched; the caller owns the result.
			Bitmap image = new Bitmap (original.Width, original.Height);
			using (Graphics graphics = Graphics.FromImage (image)) {
				// GDI+ multiplies the pixel row vector by the matrix, so each output channel is
				// (r+g+b) times the scaled color component and alpha is kept. A white pixel tinted
				// pure red gives red 2.7, clamped to full, with green and blue 0.
				float red = (c.R/255.0f) * 0.9f;
				float green = (c.G/255.0f) * 0.9f;
				float blue = (c.B/255.0f) * 0.9f;
				ColorMatrix matrix = new ColorMatrix (
					new float[][] {
						new float[] {red, green, blue, 0, 0},
						new float[] {red, green, blue, 0, 0},
						new float[] {red, green, blue, 0, 0},
						new float[] { 0, 0, 0, 1, 0 },
						new float[] { 0, 0, 0, 0, 1 }
					});
				using (ImageAttributes attributes = new ImageAttributes ()) {
					attributes.SetColorMatrix (matrix);
					graphics.DrawImage (original, 
					                    new Rectangle (0, 0, image.Width, image.Height),
					                    0, 0, image.Width, image.Height, 
					                    GraphicsUnit.Pixel, attributes);
				}
			}
			return image;
		}
		#endregion



		#region DisposeMethods

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			// The tinted bitmaps are made by this control and released with it.
			if(disposing && images != null)
			{
				foreach(Bitmap image in images)
				{
					image.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#endregion


		#region Windows Forms Designer generated code

		private IContainer components = null;
		private FlowLayoutPanel flowLayoutPanel;
		private ImageList imageList;

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(StateLedControl));
			this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// flowLayoutPanel
			// 
			this.flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flowLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.flowLayoutPanel.Name = "flowLayoutPanel";
			this.flowLayoutPanel.Size = new System.Drawing.Size(100, 100);
			this.flowLayoutPanel.TabIndex = 0;
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "button-red.png");
			this.imageList.Images.SetKeyName(1, "button-green.png");
			this.imageList.Images.SetKeyName(2, "rectagle_red.png");
			// 
			// StateLedControl
			// 
			this.Controls.Add(this.flowLayoutPanel);
			this.Name = "StateLedControl";
			this.Size = new System.Drawing.Size(100, 100);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
