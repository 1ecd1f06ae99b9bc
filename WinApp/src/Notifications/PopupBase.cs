/*
 * Base for the notice windows: a borderless, topmost form with no task bar button, a title strip
 * docked on top and a white content panel filling the rest. It is positioned when loaded and
 * framed by a painted border.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WinApp.Notifications
{
	/// <summary>
	/// A small notice window shown above the task bar, in the screen's lower right corner,
	/// without taking the focus. Subclasses fill panel1 and set the title in label1; the "x" in
	/// the title strip closes it.
	/// </summary>
	public class PopupBase : Form
	{
		protected Panel panel1;
		protected Panel panel2;
		protected Label label1;
		private Label lblClose;

		public PopupBase()
		{
			InitializeComponent();
		}

		protected override bool ShowWithoutActivation
		{
			get { return true; }
		}

		protected override void OnLoad(EventArgs e)
		{
			Rectangle area = Screen.PrimaryScreen.WorkingArea;
			// Computed at load from the form's final size, so a subclass's own ClientSize is
			// respected; for example, a 1920 by 1040 working area and a 255 by 141 form give
			// (1661, 895), four pixels from the corner.
			this.Location = new Point(area.Right - this.Width - 4, area.Bottom - this.Height - 4);
			base.OnLoad(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, Color.SteelBlue, ButtonBorderStyle.Solid);
		}

		private void lblClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.lblClose = new System.Windows.Forms.Label();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(1, 23);
			this.panel1.Name = "panel1";
			this.panel1.Padding = new System.Windows.Forms.Padding(3);
			this.panel1.Size = new System.Drawing.Size(253, 117);
			this.panel1.TabIndex = 0;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.label1);
			this.panel2.Controls.Add(this.lblClose);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Location = new System.Drawing.Point(1, 1);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(253, 22);
			this.panel2.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.SteelBlue;
			this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.label1.ForeColor = System.Drawing.Color.White;
			this.label1.Name = "label1";
			this.label1.TabIndex = 0;
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblClose
			// 
			this.lblClose.BackColor = System.Drawing.Color.SteelBlue;
			this.lblClose.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lblClose.Dock = System.Windows.Forms.DockStyle.Right;
			this.lblClose.ForeColor = System.Drawing.Color.White;
			this.lblClose.Name = "lblClose";
			this.lblClose.Size = new System.Drawing.Size(20, 22);
			this.lblClose.TabIndex = 1;
			this.lblClose.Text = "x";
			this.lblClose.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblClose.Click += new System.EventHandler(this.lblClose_Click);
			// 
			// PopupBase
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(255, 141);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.panel2);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "PopupBase";
			this.Padding = new System.Windows.Forms.Padding(1);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.TopMost = true;
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
