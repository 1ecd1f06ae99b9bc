/*
 * A collapsible container with a 20-pixel clickable header strip above a panel that holds one
 * inner control. Clicking the header flips Expanded, which raises ExpandedChanged and registers
 * the instance with one static Windows Forms timer shared by all instances. Every 20 ms tick calls
 * UpdateMotion on each registered instance, which grows or shrinks its height in halving steps.
 * When a step truncates to zero, ResetMotion unregisters the instance and shows the panel if it is
 * expanded, and then ExpansionTerminated is raised. The timer runs only while at least one
 * instance is registered.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace TalnoZa
{
	public class MotionHiddenContainer : UserControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel pnlContainer;
		
		#region Constants
		/// <summary>
		/// MINIMUM_VERTICAL_SIZE is the collapsed height and the designer's top padding. GROWN_TAX
		/// is the share of the remaining step taken away on each tick.
		/// </summary>
		private const int MINIMUM_VERTICAL_SIZE = 20;
		private const double GROWN_TAX = 0.5;
		#endregion Constants
		
		#region Multi-thread access definition
		/// <summary>
		/// These fields are static, so one timer and one registration list serve every instance. A
		/// Windows Forms timer raises Tick on the UI thread.
		/// </summary>
		private static System.Windows.Forms.Timer tmrUniqueTimer;
		private static List<MotionHiddenContainer> mhcTimerActivatedList;
		#endregion Multi-thread access definition
		
		#region 'Dispose' method overriding
		protected override void Dispose(bool disposing)
		{
			// Unregistering here keeps the shared timer from calling UpdateMotion on a disposed
			// control, and it lets the timer stop when no instance is left.
			if (disposing)
				DeactivateTimer(this);
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion 'Dispose' method overriding
		
		#region 'InitializeComponent' method
		private void InitializeComponent()
		{
			this.pnlContainer = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// pnlContainer
			// 
			this.pnlContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlContainer.Location = new System.Drawing.Point(0, MotionHiddenContainer.MINIMUM_VERTICAL_SIZE);
			this.pnlContainer.Name = "pnlContainer";
			this.pnlContainer.Size = new System.Drawing.Size(462, 182);
			this.pnlContainer.TabIndex = 0;
			this.pnlContainer.Visible = false;
			// 
			// MotionHiddenContainer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pnlContainer);
			this.Name = "MotionHiddenContainer";
			this.Padding = new System.Windows.Forms.Padding(0, MotionHiddenContainer.MINIMUM_VERTICAL_SIZE, 0, 0);
			this.Size = new System.Drawing.Size(462, 202);
			this.ResumeLayout(false);
		}
		#endregion 'InitializeComponent' method
		
		#region Events
		public event EventHandler ExpandedChanged;
		public event EventHandler ExpansionTerminated;
		#endregion Events
		
		#region Members
		/// <summary>
		/// The step that ResetMotion restores after a motion. The InnerControl setter sets it to
		/// the inner control's height minus 3, or to 0 when there is no inner control.
		/// </summary>
		private int mintVerticalSize = 20;
		private bool mblnIsGrown = false;
		/// <summary>
		/// True while the pointer is over the header. It selects the highlight colour and the
		/// underlined caption.
		/// </summary>
		private bool mblnIsMouseOver = false;
		private string mstrText = string.Empty;
		
		private Image mobjImgGrow = null;
		private Image mobjImgShrink = null;
        
		private Control mobjInnerlControl = null;
		#endregion Members
		
		#region Constructors
		public MotionHiddenContainer()
		{
			#region Security
			// Outside design mode, construction throws InvalidProgramException unless
			// Registration.Instance.IsValid is true. OnPaint repeats the same check.
			if (!this.DesignMode &&
			    !TalnoZa.Security.Registration.Instance.IsValid)
				throw new InvalidProgramException();
			#endregion Security
            
			InitializeComponent();
            
			#region Styles application
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			#endregion Styles application
			
			LoadImages();
		}
		#endregion Constructors
		
		#region Multi-thread access constructors
		static MotionHiddenContainer()
		{
			mhcTimerActivatedList = new List<MotionHiddenContainer>();

			// The timer starts disabled. ActivateTimer enables it when the first instance
			// registers.
			tmrUniqueTimer = new Timer();
			tmrUniqueTimer.Interval = 20;
			tmrUniqueTimer.Enabled = false;
			tmrUniqueTimer.Tick += new EventHandler(tmrUniqueTimer_Tick);
		}
		
		private static bool IsMyTimerOn(MotionHiddenContainer mhcContainer)
		{
			return mhcTimerActivatedList.Contains(mhcContainer);
		}
		
		private static void ActivateTimer(MotionHiddenContainer mhcContainer)
		{
			// A second registration is ignored. The timer is enabled only when the list goes from
			// empty to one entry.
			if (!mhcTimerActivatedList.Contains(mhcContainer))
			{
				if (mhcTimerActivatedList.Count == 0)
					tmrUniqueTimer.Enabled = true;
				
				mhcTimerActivatedList.Add(mhcContainer);
			}
		}
		
		/// <summary>
		/// Removing an instance that is not registered does nothing. The timer is disabled when the
		/// last entry is removed.
		/// </summary>
		private static void DeactivateTimer(MotionHiddenContainer mhcContainer)
		{
			if (mhcTimerActivatedList.Contains(mhcContainer))
			{
				mhcTimerActivatedList.Remove(mhcContainer);
				
				if (mhcTimerActivatedList.Count == 0)
					tmrUniqueTimer.Enabled = false;
			}
		}
		
		private static void tmrUniqueTimer_Tick(object sender, EventArgs e)
		{
			// The loop runs over a copy because UpdateMotion can reach DeactivateTimer and remove
			// entries, and changing the List inside foreach would throw InvalidOperationException.
			foreach (MotionHiddenContainer mhcContainer in mhcTimerActivatedList.ToArray())
				mhcContainer.UpdateMotion();
		}
		#endregion Multi-thread access constructors
        
		/// <summary>
		/// Copies the given control's height onto the inner control, so InnerControl must already
		/// be set.
		/// </summary>
		public void AdjustBounds( Control control )
		{
			mobjInnerlControl.Height = control.Height;
		}
		private void LoadImages()
		{
			mobjImgGrow = CaldazoUtils.LoadImageFromResource(
				this.GetType().Assembly,
				"TalnoZa.res.Icons.MotionHiddenContainer.Grow.gif");
               
			mobjImgShrink = CaldazoUtils.LoadImageFromResource(
				this.GetType().Assembly,
				"TalnoZa.res.Icons.MotionHiddenContainer.Shrink.gif");
			
			this.ToString();
		}
		
		/// <summary>
		/// The header area used for hit tests and painting: the top 20 pixels across the full
		/// width.
		/// </summary>
		private Rectangle CreateRectangle()
		{
			return new Rectangle(0, 0, Width, 20);
		}
		
		#region Motion
		/// <summary>
		/// The remaining step of the running motion. Each tick removes GROWN_TAX of it and moves
		/// the height by what is left.
		/// </summary>
		private int mintStep;
		#endregion Motion

		#region Properties
		public bool Expanded
		{
			get
			{
				return mblnIsGrown;
			}
			set
			{
				// A change restarts the motion from the inner control's current height, so
				// InnerControl must be non-null here. The panel stays hidden for the whole motion,
				// and ExpandedChanged fires before the timer starts.
				if (mblnIsGrown != value)
				{
					pnlContainer.Visible = false;
                    
					DeactivateTimer(this);
					
					mintStep = mobjInnerlControl.Height;
					
					mblnIsGrown = value;
					
					if (ExpandedChanged != null)
						ExpandedChanged(this, EventArgs.Empty);

					ActivateTimer(this);
				}
			}
		}

		[Browsable(true)]
		public string Caption
		{
			get
			{
				return mstrText;
			}
			set
			{
				if (mstrText != value)
				{
					mstrText = value;
					Invalidate();
				}
			}
		}
		
		public Control InnerControl
		{
			get
			{
				return mobjInnerlControl;
			}
			set
			{
				if (mobjInnerlControl != value)
				{
					mobjInnerlControl = value;
                    
                    pnlContainer.Select();
                    pnlContainer.SuspendLayout();
					
					pnlContainer.Controls.Clear();

					Padding = new Padding( 0, 30, 0, 0 );
					
                    if (mobjInnerlControl != null)
                    {
						BackColor = mobjInnerlControl.BackColor;
						pnlContainer.Controls.Add(mobjInnerlControl);
						
						pnlContainer.Height = mobjInnerlControl.Height;
						
						mobjInnerlControl.Select();
						mobjInnerlControl.Dock = DockStyle.Bottom;
						mobjInnerlControl.Select();
                        
						// The current step and the restored step both start at the inner height
						// minus 3, for example 103 for a 106-pixel control.
						mintStep = mintVerticalSize = mobjInnerlControl.Height - 3;
                    }
					else
						mintStep = mintVerticalSize = 0;
                    
                    pnlContainer.ResumeLayout();
				}
			}
		}
		#endregion Properties
        
		#region Event Overriding
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			mblnIsMouseOver = false;
			this.Cursor = Cursors.Default;
			Invalidate();
		}
		
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			
			Rectangle rect = CreateRectangle();
			// The cursor and the hover flag follow the header hit test. Invalidate runs only when
			// the hover state changes, not on every move.
			bool blnIsHit = CaldazoUtils.HitTest(new Point(e.X, e.Y), rect);
            
			if (blnIsHit)
			{
				if (this.Cursor != Cursors.Hand)
					this.Cursor = Cursors.Hand;
			}
			else if (this.Cursor != Cursors.Default)
				this.Cursor = Cursors.Default;
			
			if (mblnIsMouseOver != blnIsHit)
			{
				mblnIsMouseOver = blnIsHit;
				Invalidate();
			}
		}
		
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			
			Rectangle rect = CreateRectangle();
			
			// A click in the header toggles Expanded only when this instance has no motion
			// running, so clicks during an animation are ignored. Focus is taken in every case.
			if (rect.Contains(e.X, e.Y) &&
			    !IsMyTimerOn(this))
			{
				Expanded = !Expanded;
			}
			
			Select(true, true);
		}
        
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
		}
		
		protected override void OnPaint(PaintEventArgs e)
		{
			#region Security
			if (!this.DesignMode &&
			    !TalnoZa.Security.Registration.Instance.IsValid)
				throw new InvalidProgramException();
			#endregion Security
					
			base.OnPaint(e);
			
			Rectangle rect = CreateRectangle();
            
			// Layer order matters: shadow and background first, then the icon, then the caption on
			// top.
			DrawSelectionLayer(e.Graphics, rect);
			DrawImagesLayer(e.Graphics, rect);
			DrawTitleLayer(e.Graphics, rect);
		}
		
		protected void DrawTitleLayer(Graphics g, Rectangle rect)
		{
			// The caption starts 15 pixels right of the header's left edge, past the icon, and is
			// centred vertically. Hovering underlines it.
			Rectangle rectTitle = new Rectangle(rect.X + 15, rect.Y, rect.Width, rect.Height);
			
			Font fontTitle = Font;
			if (mblnIsMouseOver)
				fontTitle = new Font(Font, FontStyle.Underline);
			
			StringFormat stringFormat = new StringFormat();
			stringFormat.LineAlignment = StringAlignment.Center;
			
			g.DrawString(mstrText, fontTitle, new SolidBrush(Color.Black),
			             rectTitle, stringFormat);
		}
		
		protected void DrawSelectionLayer(Graphics g, Rectangle rect)
		{
			Color clrBackgroundColor = Color.Empty;
			if (mblnIsMouseOver)
			{
				clrBackgroundColor = Color.FromArgb(70, Color.LightSteelBlue);
			}
			else
			{
				clrBackgroundColor = Color.WhiteSmoke;
			}
            
			{
				Color clr1 = Color.Black;
				Color clr2 = Color.FromArgb(0, 255, 255, 255);
				// A 6-pixel band directly below the header gets a vertical gradient from black
				// toward fully transparent white, which acts as a shadow. Blend factors 0.2 to 1
				// start the band 20% of the way toward transparent.
				Rectangle rectProjLayer = new Rectangle(rect.X, rect.Bottom, rect.Width, 6);

				Rectangle rectSmeared = new Rectangle(rect.X, rect.Bottom, rect.Width, 6);
                
				System.Drawing.Drawing2D.LinearGradientBrush Brush = new System.Drawing.Drawing2D.LinearGradientBrush(rectSmeared, clr1, clr2,
				                                                                                                       System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                
				// Define some interpolation positions
				System.Drawing.Drawing2D.Blend Blend = new System.Drawing.Drawing2D.Blend();
                
				Blend.Factors = new float[] { 0.2f, 1f };
				Blend.Positions = new float[] { 0f, 1f };
                
				// Apply the interpolation to the brush
				Brush.Blend = Blend;
                
				g.FillRectangle(Brush, rectProjLayer);
			}
			
			// The header is filled with semi-transparent LightSteelBlue (alpha 70) on hover and
			// with WhiteSmoke otherwise. Gray lines are drawn along its top and bottom edges.
			g.FillRectangle(new SolidBrush(clrBackgroundColor), rect);
			
			g.DrawLine(new Pen(Color.FromArgb(0xC8, 0xC8, 0xC8)), rect.X, rect.Y, rect.Right, rect.Y);
			g.DrawLine(new Pen(Color.FromArgb(0xC8, 0xC8, 0xC8)), rect.X, rect.Bottom, rect.Right, rect.Bottom);
		}

		protected void DrawImagesLayer(Graphics g, Rectangle rect)
		{
			Image img = null;
            
			if (mblnIsGrown)
				img = mobjImgGrow;
			else
				img = mobjImgShrink;
            
			// The expanded state shows the Grow image and the collapsed state shows the Shrink
			// image. The icon sits 5 pixels from the left and is centred vertically, so a 16-pixel
			// image in the 20-pixel header is drawn at y = 2.
			g.DrawImage(img, 5, rect.Y + (rect.Height - img.Height) / 2);
		}
		#endregion Event Overriding
        
		/// <summary>
		/// Ends a motion: the instance leaves the timer, the step is restored and the panel becomes
		/// visible only in the expanded state.
		/// </summary>
		private void ResetMotion()
		{
			DeactivateTimer(this);
			
			mintStep = mintVerticalSize;

			pnlContainer.Visible = Expanded;
		}
		
		private void UpdateMotion()
		{
			// Parent layout is suspended around the height change and resumed with a layout pass,
			// which requires the control to have a Parent.
			Parent.SuspendLayout();
			
			// Each tick removes half the step, truncated, and moves the height by the rest. A step
			// of 100 moves 50, 25, 13, 7, 4, 2 and 1, then 1 again on the tick where half of 1
			// truncates to 0, which ends the motion after 103 pixels. Collapsing never goes below
			// MINIMUM_VERTICAL_SIZE.
			int intStepTax = (int)(GROWN_TAX * mintStep);
			mintStep -= intStepTax;
			
			if (mblnIsGrown)
			{
				Height += mintStep;
			}
			else
			{
				Height -= mintStep;
				if (Height < MINIMUM_VERTICAL_SIZE)
					Height = MINIMUM_VERTICAL_SIZE;
			}

			if (intStepTax == 0)
			{
				ResetMotion();
				
				if (ExpansionTerminated != null)
					ExpansionTerminated(this, EventArgs.Empty);
			}
			
			Parent.ResumeLayout(true);
			
			Invalidate(true);
		}
	}
}
