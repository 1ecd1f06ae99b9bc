/*
 * A notification bar that draws a message with a small image, clickable inline links and a close
 * button. Setting Message strips the angle-bracket tags from the text. Each link tag becomes plain
 * text plus a LinkDescriptor recording where that text sits. Painting measures each link's
 * characters, stores the screen bounds in the descriptor and redraws the link underlined. Mouse
 * handlers hit-test those bounds to change the cursor and raise LinkClicked. While visible, a
 * timer slides the drawing up from the bottom edge, and the close button or the menu item hides
 * the control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Collections.Generic;
using System.Threading;
using TalnoZa.Security;

namespace TalnoZa.Messages {
	public class MessageControl : UserControl {
		/// <summary>
		/// Matches "&lt;name rest&gt;", where the name is alphanumeric and at least one character
		/// other than '&gt;' follows it. So "&lt;link name=a text=b&gt;" matches with tagName link,
		/// while a bare "&lt;b&gt;" never matches and stays in the text.
		/// </summary>
		private static Regex mobjTagRegex = new Regex(@"\<[\s]*(?<tagName>[a-zA-Z0-9]+)(?<tagContent>[^\>]+)\>", RegexOptions.Compiled | RegexOptions.IgnoreCase);
		/// <summary>
		/// Reads key=value pairs whose value is double-quoted, single-quoted or bare up to
		/// whitespace or '&gt;'. For example, name=help text="Click here" gives help and Click
		/// here.
		/// </summary>
		private static Regex mobjKeyValueRegex = new Regex(@"[\s]*(?<key>[a-zA-Z0-9]+)[\s]*=[\s]*(?:""(?<value>[^""]*)""|'(?<value>[^']*)'|(?<value>[^\s\>]+))", RegexOptions.Compiled | RegexOptions.IgnoreCase);
		/// <summary>
		/// Index and Length refer to the stripped message that is actually drawn. Bounds stay empty
		/// until the first paint, so hit tests before then find nothing.
		/// </summary>
		internal class LinkDescriptor {
			private String mstrName;
			private String mstrText;
			private int mintIndex;
			private int mintLength;
			private RectangleF mobjBounds = RectangleF.Empty;

			public LinkDescriptor(string name, string text, int index, int length) {
				mstrText = text;
				mstrName = name;
				mintIndex = index;
				mintLength = length;
			}

			/// <summary>
			/// Retorna ou atribui um valor indicando a área de exibição
			/// do elemento do texto que contém o texto do link
			/// </summary>
			public RectangleF Bounds {
				get { return mobjBounds; }
				set { mobjBounds = value; }
			}

			/// <summary>
			/// Referência do link
			/// </summary>
			public string Name {
				get { return mstrName; }				
			}

			/// <summary>
			/// Texto do link
			/// </summary>
			public string Text {
				get { return mstrText; }
			}

			/// <summary>
			/// Índice do texto que referencia o link.
			/// </summary>
			public int Index {
				get { return mintIndex; }				
			}

			/// <summary>
			/// Quantidade de caracteres que referenciam o texto do link
			/// </summary>
			public int Length {
				get { return mintLength; }
			}
		}

		#region Constantes
		/// <summary>
		/// The fraction of the remaining step removed on each timer tick; tmrMotion_Tick shows the
		/// resulting slide.
		/// </summary>
		private const double GROWN_TAX = 0.5;
		#endregion //Constantes

		#region Eventos
		public event LinkEventHandler LinkClicked;
		#endregion //Eventos

		#region Membros locais
		private List<LinkDescriptor> mobjLinkList = new List<LinkDescriptor>();
		/// <summary>
		/// The distance the next tick moves the drawing; it shrinks geometrically while sliding.
		/// </summary>
		private int mintStep;
		/// <summary>
		/// Vertical offset of the drawing: the control height means fully below the edge, and 0
		/// means fully shown.
		/// </summary>
		private int mintYPos;
		/// <summary>
		/// Text without tags, used for drawing and for link indices; mstrMessage keeps the text as
		/// assigned.
		/// </summary>
		private string mstrInternalMessage = String.Empty;
		private string mstrMessage = string.Empty;
		/// <summary>
		/// True while the left button is down; it selects the pressed colours for links and the
		/// close button.
		/// </summary>
		private bool mblnIsMousePressed;
		private Image mobjImage;
		#endregion //Membros locais
			
		#region Construtores
		public MessageControl() {
    		if (!DesignMode && !Registration.Instance.IsValid) { 
		    	throw new InvalidProgramException();
            }
			InitializeComponent();
			// Double-buffered custom painting with a repaint on resize avoids flicker while the
			// timer repaints every 20 ms.
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);			
		}
		#endregion //Construtores

		#region Propriedades
		public Image MsgImage {
			get { return mobjImage; }
			set { 
				mobjImage = value;
				Invalidate();
			}
		}

		public string Message {
			get { return mstrMessage; } 
			set {
				// Tags are removed one at a time, always the first remaining one. A link tag's
				// text attribute is inserted where the tag was. For example, "Read <link name=doc
				// text=manual> now" becomes "Read manual now" with a link doc at index 5, length
				// 6. Other tags simply vanish.
				if (mstrInternalMessage != value) {
					mstrMessage = mstrInternalMessage = value;
					mobjLinkList.Clear();
					Match objMatch = null;
					while ((objMatch = mobjTagRegex.Match(mstrInternalMessage)).Success) {
						string tag = objMatch.Groups["tagName"].Value;
						string txt = objMatch.Groups["tagContent"].Value;
						mstrInternalMessage = mstrInternalMessage.Remove(objMatch.Index, objMatch.Length);
						if (tag.ToLower() == "link") {														
							NameValueCollection col = new NameValueCollection();
							foreach (Match mtc in mobjKeyValueRegex.Matches(txt)) {
								string key = mtc.Groups["key"].Value;
								string val = mtc.Groups["value"].Value;
								// NameValueCollection compares keys case-insensitively by default,
								// so TEXT= also works. A repeated key keeps its last value.
								col[key] = val;
							}
							string linkText = col["text"];
							string linkName = col["name"];
							// If the link tag has no text attribute, linkText is null and Insert
							// throws.
							mstrInternalMessage = mstrInternalMessage.Insert(objMatch.Index, linkText);
							LinkDescriptor desc = new LinkDescriptor(linkName, linkText, objMatch.Index, linkText.Length);
							mobjLinkList.Add(desc);
						}
					}
					Invalidate();
				} 
			}
		}
		#endregion //Propriedades

		#region Métodos privados
		/// <summary>
		/// The whole control area moved down by mintYPos; the part below the bottom edge is clipped
		/// while sliding.
		/// </summary>
		private Rectangle GetBackRect()
		{
			return new Rectangle(new Point(0, this.mintYPos), this.Size);
		}

		/// <summary>
		/// Leaves room for the image on the left and the close button on the right. With width 504,
		/// shifting by 22 and intersecting gives x 22 and width 482. Subtracting 20 gives 462,
		/// ending at 484, where the close button starts.
		/// </summary>
		private Rectangle GetMsgRect(Rectangle backRect)
		{
			Rectangle ret = backRect;
			ret.Offset(22, 0);
			ret.Intersect(backRect);
			ret.Width -= 20;
			return ret;
		}

		private Rectangle GetImgRect(Rectangle backRect)
		{
			Rectangle ret = backRect;
			ret.Width = 20;
			return ret;
		}

		/// <summary>
		/// A 16-pixel square inset 4 from the top and placed 20 from the right edge, so it moves
		/// with the slide.
		/// </summary>
		private Rectangle GetCloseBtnRect(Rectangle backRect)
		{			
			return new Rectangle(backRect.Right - 20, backRect.Top + 4, 16, 16);
		}

		private StringFormat CreateStringFormat()
		{
			StringFormat ret = new StringFormat();
			ret.LineAlignment = StringAlignment.Center;
			ret.Trimming = StringTrimming.EllipsisCharacter;
			return ret;
		}

		/// <summary>
		/// Uses the live cursor position, not event coordinates, and returns the first link whose
		/// last painted bounds contain it.
		/// </summary>
		private LinkDescriptor FindLinkDescriptor() {
			Point relMousePt = PointToClient(Cursor.Position);
			foreach (LinkDescriptor desc in this.mobjLinkList) {
				if (desc.Bounds.Contains(relMousePt))
					return desc;
			}
			return null;
		}
		#endregion

		#region Métodos de desenho
		private void DrawImage(Graphics g, Rectangle rect)
		{
			if (this.mobjImage != null) {
				// Centres the image at its natural size; an image wider than the 20-pixel strip
				// spills past it.
				Rectangle imgRect = new Rectangle(new Point(
					rect.Left + (rect.Width - mobjImage.Size.Width) / 2,
					rect.Top + (rect.Height - mobjImage.Size.Height) / 2),
					mobjImage.Size);
				g.DrawImage(mobjImage, imgRect);
			}
		}

		private void DrawMessage(Graphics g, Rectangle rect)
		{
			StringFormat strFormat = CreateStringFormat();			
			RectangleF strRect = CaldazoUtils.ToRectangleF(rect);
			Color clsTextColor = Color.FromKnownColor(KnownColor.InfoText);
			g.DrawString(mstrInternalMessage, this.Font, 
				new SolidBrush(clsTextColor), strRect, strFormat);
			// Each link is measured with the same text, font, rectangle and format used for the
			// full string, so the region lands on the drawn characters. That region is inflated by
			// 4 and 2 and painted over with the background, then the link is redrawn underlined.
			// The inflated region is also stored as the click target.
			foreach (LinkDescriptor desc in this.mobjLinkList) {
				CharacterRange[] rs = new CharacterRange[] {new CharacterRange(desc.Index, desc.Length)};
				strFormat.SetMeasurableCharacterRanges(rs);
				Region[] regs = g.MeasureCharacterRanges(mstrInternalMessage, 
					this.Font, strRect, strFormat);
				RectangleF linkRect = regs[0].GetBounds(g);
				linkRect.Inflate(4, 2);
				g.FillRectangle(new SolidBrush(Color.FromKnownColor(KnownColor.Info)), linkRect);
				desc.Bounds = linkRect;

				// Purple only while the left button is held with the cursor over this link.
				Color clsLinkColor = Color.Blue;
				if (mblnIsMousePressed && linkRect.Contains(PointToClient(Cursor.Position))) 
					clsLinkColor = Color.Purple;		

				g.DrawString(desc.Text, new Font(this.Font, FontStyle.Underline), 
					new SolidBrush(clsLinkColor), linkRect, strFormat);
			}
		}

		private void DrawBackground(Graphics g, Rectangle rect)
		{
			Color clsBackColor = Color.FromKnownColor(KnownColor.Info);
			g.FillRectangle(new SolidBrush(clsBackColor), rect);
			// Only the top edge gets the raised 3D border.
			ControlPaint.DrawBorder3D(g, rect, Border3DStyle.Raised, Border3DSide.Top);
		}

		private void DrawCloseButton(Graphics g, Rectangle rect)
		{
			Rectangle btnRect = rect;
			ButtonState state = ButtonState.Flat;
			if (btnRect.Contains(PointToClient(Cursor.Position)) && mblnIsMousePressed)
				state |= ButtonState.Pushed;
			ControlPaint.DrawCaptionButton(g, rect, 
				CaptionButton.Close, state);
		}
		#endregion //Métodos de desenho

		#region Métodos herdados
		/// <summary>
		/// The default hides the control, which resets the slide through OnVisibleChanged; derived
		/// classes can override it.
		/// </summary>
		protected virtual void OnCloseButtonClicked() {
			Hide();
		}
		#endregion

		#region Métodos sobrescritos
		/// <summary>
		/// Performs the same registration check as the constructor. The background is drawn first,
		/// and the message, image and close button are drawn over it.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e) {
    		if (!DesignMode && !Registration.Instance.IsValid) { 
		    	throw new InvalidProgramException();
            }
			base.OnPaint(e);
			Rectangle rect = this.GetBackRect();
			DrawBackground(e.Graphics, rect);
			DrawMessage(e.Graphics, this.GetMsgRect(rect));
			DrawImage(e.Graphics, this.GetImgRect(rect));
			DrawCloseButton(e.Graphics, this.GetCloseBtnRect(rect));
		}

		protected override void OnVisibleChanged(EventArgs e) {
			base.OnVisibleChanged(e);
			// Hiding stops the timer, restores the step to the full height and parks the drawing
			// below the edge, so the next show slides in again.
			if (this.Visible) {
				this.tmrMotion.Start();
			} else {
				ResetMotion();
				this.mintYPos = this.Height;
			}
		}

		protected override void OnMouseMove(MouseEventArgs e) {			
			base.OnMouseMove(e);
			if (FindLinkDescriptor() != null) {
				this.Cursor = Cursors.Hand;
			} else {
				this.Cursor = Cursors.Default;
			}
		}

		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown(e);
			if (e.Button == MouseButtons.Left) {
				mblnIsMousePressed = true;
				Invalidate();
			}
			if (e.Button == MouseButtons.Right) {
				// Right click opens the Fechar menu at the screen cursor position.
				this.ctxMenu.Show(Cursor.Position.X, Cursor.Position.Y);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e) {
			base.OnMouseUp(e);
			if (e.Button == MouseButtons.Left) {
				mblnIsMousePressed = false;
				Invalidate();
			}
		}

		/// <summary>
		/// The link hit and the close button are tested separately, and the close rectangle comes
		/// from the current slide offset, the same one used for drawing.
		/// </summary>
		protected override void OnMouseClick(MouseEventArgs e) {
			base.OnMouseClick(e);
			LinkDescriptor desc = FindLinkDescriptor();
			if (desc != null && LinkClicked != null) {
			    LinkClicked(this, new LinkArgs(desc.Name, desc.Text));
			}
			Rectangle backRect = GetBackRect();
			Rectangle closeBtnRect = GetCloseBtnRect(backRect);
			if (closeBtnRect.Contains(PointToClient(Cursor.Position))) {
				OnCloseButtonClicked();
			}
		}

		protected override void OnMouseLeave(EventArgs e) {
			base.OnMouseLeave(e);
			// Repainting clears the hover-dependent pressed look once the cursor is outside.
			Cursor = Cursors.Default;
			Invalidate();
		}
		#endregion //Métodos sobrescritos

		#region Métodos de movimento
		private void ResetMotion() {
			this.tmrMotion.Stop();
			this.mintStep = this.Height;
		}
		#endregion //Métodos de movimento

		#region Tratamento de eventos
		/// <summary>
		/// From height 70 with mintYPos 70: the step becomes 35, 18, 9, 5, 3 and mintYPos 35, 17,
		/// 8, 3, 0. Later ticks are clamped at 0, and the eighth tick sees v round to 0 and stops
		/// the timer. With mintStep at 0 the first tick stops it at once.
		/// </summary>
		private void tmrMotion_Tick(object sender, EventArgs e) {
			int v = (int) (GROWN_TAX * mintStep);
			mintStep -= v;
			mintYPos -= mintStep;
			if (mintYPos < 0) {
				mintYPos = 0;
			}
			if (v == 0) {
				ResetMotion();
			}
			Invalidate();
		}

		private void fecharToolStripMenuItem_Click(object sender, EventArgs e) {
			OnCloseButtonClicked();
		}
		#endregion //Tratamento de eventos		

		#region Métodos gerenciados pelo Windows Forms Designer
		
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer tmrMotion;
		private ContextMenuStrip ctxMenu;
		private ToolStripMenuItem fecharToolStripMenuItem;		
		
		protected override void Dispose( bool disposing ) {
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		
		/// <summary>
		/// Designer setup: a 20 ms motion timer and a context menu whose single Fechar item calls
		/// OnCloseButtonClicked.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.tmrMotion = new System.Windows.Forms.Timer(this.components);
			this.ctxMenu = new ContextMenuStrip(this.components);
			this.fecharToolStripMenuItem = new ToolStripMenuItem();
			this.ctxMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// tmrMotion
			// 
			this.tmrMotion.Interval = 20;
			this.tmrMotion.Tick += new System.EventHandler(this.tmrMotion_Tick);
			// 
			// ctxMenu
			// 
			this.ctxMenu.Items.AddRange(new ToolStripItem[] {this.fecharToolStripMenuItem});
			this.ctxMenu.Name = "ctxMenu";
			this.ctxMenu.Size = new System.Drawing.Size(153, 48);
			// 
			// fecharToolStripMenuItem
			// 
			this.fecharToolStripMenuItem.Name = "fecharToolStripMenuItem";
			this.fecharToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.fecharToolStripMenuItem.Text = "Fechar";
			this.fecharToolStripMenuItem.Click += new System.EventHandler(this.fecharToolStripMenuItem_Click);
			// 
			// MessageControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.Name = "MessageControl";
			this.Size = new System.Drawing.Size(504, 70);
			this.ctxMenu.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion Métodos gerenciados pelo Windows Forms Designer		
	}
}
