/*
 * A horizontal bar control that draws each item of Items as an adjacent block. Each block's width
 * is the item's Value as a share of Maximum over the inner width, and colors come in turn from a
 * ten-entry palette. A change to the item collection, to Maximum or to SelectedIndex invalidates
 * the control, and OnPaint then recomputes every block through CreateRectangles. A mouse press
 * maps the point to a block through HitItem, which rebuilds the same rectangles. The index goes
 * into SelectedIndex, which raises SelectedIndexChanged and highlights that block.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing.Drawing2D;

namespace TalnoZa.Progress
{
	/// <summary>
	/// Summary description for PartsProgressControl.
	/// </summary>
	public class PartsProgressControl : UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// HitItem returns -1 for a miss, which equals this value.
		/// </summary>
		private const int NO_SELECTION = -1;

		#region constructors
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PartsProgressControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "PartsProgressControl";
            this.Size = new System.Drawing.Size(379, 81);
            this.ResumeLayout(false);

        }

        #endregion
		#endregion

        #region fields
        //paletas de cores
        private static uint[] COLOR_VALUES = new uint[] { 0xFFA3F2FA, 0xFFFAC4A3, 0xFFA3BAFA, 0xFFFAD1A3, 0xFFB4A3FA, 0xFFFADFA3, 0xFFD1A3FA, 0xFFFAECA3, 0xFFEEA3FA, 0xFFF8FAA3 };
        /// <summary>
        /// Declared after COLOR_VALUES because static fields initialize in text order and the
        /// length is read from it.
        /// </summary>
        public static Color[] COLOR_PALETE = new Color[COLOR_VALUES.Length];
        #endregion

        #region .cctors
        static PartsProgressControl()
        {
        	int indexPalete = 0;
			// Values are copied in reverse, so palette entry 0 is the last entry of COLOR_VALUES;
			// the cast to int keeps the bits, as FromArgb takes a signed value.
			for(int i=COLOR_VALUES.Length-1; i >=0; i--)
			{
				COLOR_PALETE[indexPalete] = Color.FromArgb((int)COLOR_VALUES[i]);
				indexPalete++;
			}
        }
		#endregion    	
	
		#region fields
		private Collection<PartItem> mobjItems = new Collection<PartItem>();
		private decimal mdecMaximum = 100;
		private int mintSelectedIndex = NO_SELECTION;
		#endregion
		
		#region constructors
		public PartsProgressControl()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			this.InitializeComponent();
			
			//eventos
			mobjItems.OnClearCompleteEvent += new Collection<PartItem>.ClearHandler(mobjItems_OnClearCompleteEvent);
			// Each of these handlers only invalidates, so any change to the items repaints the
			// bar.
			mobjItems.OnCollectionChanged += new Collection<PartItem>.ColectionChangedHandler(mobjItems_OnCollectionChanged);
			mobjItems.OnInsertCompleteEvent += new Collection<PartItem>.InsertHandler(mobjItems_OnInsertCompleteEvent);
			mobjItems.OnRemoveCompleteEvent += new Collection<PartItem>.RemoveHandler(mobjItems_OnRemoveCompleteEvent);
			mobjItems.OnSetCompleteEvent += new Collection<PartItem>.SetHandler(mobjItems_OnSetCompleteEvent);
			
			//Configurando o Style
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
		}
		#endregion
		
		#region properties
		public Collection<PartItem> Items
		{
			get { return mobjItems; }
		}
		
		public decimal Maximum
		{
			get { return mdecMaximum; }
			set
			{
				// Maximum divides every block width, so it must be nonzero.
				if(mdecMaximum != value)
				{
					mdecMaximum = value;
					Invalidate();
				}
			}
		}
		
		public int SelectedIndex
		{
			get { return mintSelectedIndex; }
			set
			{
				if(mintSelectedIndex != value)
				{
					// No range check is made; the event fires before the repaint is requested.
					mintSelectedIndex = value;
					
					//disparando o evento
					if(SelectedIndexChanged != null)
						SelectedIndexChanged(this, EventArgs.Empty);
					
					Invalidate();
				}
			}
		}
		#endregion

        #region events
        public event EventHandler SelectedIndexChanged;
        #endregion
		
		#region event implementation
		private void mobjItems_OnSetCompleteEvent(int index, object oldValue, object newValue)
		{
			this.Invalidate();
		}

		private void mobjItems_OnRemoveCompleteEvent(int index, object value)
		{
			this.Invalidate();
		}

		private void mobjItems_OnInsertCompleteEvent(int index, object value)
		{
			this.Invalidate();
		}

		private void mobjItems_OnCollectionChanged(Collection<PartItem>.CollectionEvents colEv, int index, object oldValue, object newValue)
		{
			this.Invalidate();
		}

		private void mobjItems_OnClearCompleteEvent()
		{
			this.Invalidate();
		}
		#endregion
		
		#region methods
		/// <summary>
		/// Criar todos os retângulos necessários
		/// </summary>
		/// <returns></returns>
		private Rectangle[] CreateRectangles()
		{
			//armazena temporáriamente
			List<Rectangle> buffer = new List<Rectangle>();
			
			//posição
			int border = 2;
			// Blocks are laid left to right from the 2-pixel border, each starting where the
			// previous one ended.
			int lastX = border;
			
			foreach(PartItem i in mobjItems)
			{
				Rectangle r = new Rectangle();
				
				//calcula o tamanho
				decimal w = this.Width - (border * 2);
				// With width 379 the inner width is 375; with Maximum 100, values 20 and 30 give
				// 75 and 112.5, truncated to 112 by Decimal.ToInt32, so the blocks start at X 2
				// and 77.
				decimal size = (i.Value * w / mdecMaximum);
				
				r.Y = border;
				r.X = lastX;
				r.Height = this.Height - (border * 2);
				r.Width = Decimal.ToInt32(size);
				lastX += r.Width;
				
				buffer.Add(r);
			}
			
			return buffer.ToArray();
		}
		
		private void DrawBlock(Graphics g, Rectangle rect, Color backColor, bool selected)
		{
			//calcular o leading color
			if(selected)
				backColor = Color.FromKnownColor(KnownColor.Highlight);
			
			//calculando as cores
			LinearGradientBrush gradient = new LinearGradientBrush(new Point(0,0), new Point(0,rect.Bottom), backColor, Color.White);
			ColorBlend blend = new ColorBlend(3);
			// ORing 0x333333 sets bits in each of red, green and blue and leaves alpha alone, so
			// each channel stays the same or gets lighter: 0x80 becomes 0xB3.
			Color mindleColor = Color.FromArgb(backColor.ToArgb() | 0x333333);
			// The brush runs from the control's top to the block's bottom, with the lighter color
			// at the top, the base color halfway and white at the bottom.
			blend.Positions = new float[]{0f, 0.5f, 1.0f};
			blend.Colors = new Color[]{mindleColor, backColor, Color.White};
			gradient.InterpolationColors = blend;
			
			LinearGradientBrush gradientBorder = new LinearGradientBrush(new Point(0,0), new Point(0,rect.Bottom), Color.Gray, Color.White);
			g.FillRectangle(gradientBorder, rect);
			// The gray border gradient fills the whole rectangle first, then the block color fills
			// one pixel less in width, leaving a gray-to-white line at each block's right edge.
			rect.Width -= 1;
			g.FillRectangle(gradient, rect);
			
			if(selected)
			{
				Pen p = new Pen(Color.White);
				p.DashStyle = DashStyle.Dot;
				g.DrawRectangle(p, rect);
			}
		}
		#endregion
		
		#region overrides
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

			//erase background
			e.Graphics.FillRectangle(new SolidBrush(Color.FromKnownColor(KnownColor.White)), this.ClientRectangle);
			
			//calcular os blocos
			Rectangle[] rects = CreateRectangles();
			int indexPalete = 0;
			int i=0;
			foreach(Rectangle r in rects)
			{
				// Colors cycle through the palette, so the eleventh block reuses the first color;
				// i counts blocks so the selected one can be matched.
				DrawBlock(e.Graphics, r, COLOR_PALETE[indexPalete], i == mintSelectedIndex);
				indexPalete++;
				if(indexPalete >= COLOR_PALETE.Length)
					indexPalete = 0;
				i++;
			}
			ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.Sunken, Border3DSide.Bottom | Border3DSide.Left | Border3DSide.Right | Border3DSide.Top);
        }
		
		protected bool HitTest(Rectangle rect, Point point)
		{
			// A zero-size rectangle at the point is tested for intersection, which uses strict
			// comparisons, so a block at X 2 with width 75 is hit only for x from 3 to 76.
			Rectangle rectPoint = new Rectangle(point, new Size(0,0));
			
			return rect.IntersectsWith(rectPoint);
		}
		
		protected int HitItem(Point point)
		{
			// Rectangles are rebuilt from the current size, so hits follow the painted layout; the
			// first block containing the point wins.
			Rectangle[] rects = CreateRectangles();
			int index = 0;
			foreach(Rectangle r in rects)
			{
				if(HitTest(r, point))
					return index;
				
				index++;
			}
			
			return -1;
		}
		#endregion

		#region Mouse Events
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			
			// Any mouse button selects; a press outside every block sets -1 and clears the
			// selection.
			SelectedIndex = HitItem(e.Location);
		}
		#endregion
	}
}
