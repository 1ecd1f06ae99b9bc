/*
 * Shows an icon, a bold title and a description, each as a Browsable property that writes straight
 * through to its control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WinApp.Sections
{
	/// <summary>
	/// Title strip of a section or dialog: an icon, a bold title and a description line.
	/// </summary>
	public class HeaderControl : UserControl
	{
		private PictureBox picImage;
		private Label lblTitle;
		private Label lblDescription;

		public HeaderControl()
		{
			InitializeComponent();
		}

		[Browsable(true)]
		public string Title
		{
			get { return lblTitle.Text; }
			set { lblTitle.Text = value; }
		}

		[Browsable(true)]
		public string Description
		{
			get { return lblDescription.Text; }
			set { lblDescription.Text = value; }
		}

		[Browsable(true)]
		public Image Image
		{
			get { return picImage.Image; }
			set { picImage.Image = value; }
		}

		/// <summary>
		/// Title and description stretch with the control's width; the icon stays 48 by 48.
		/// </summary>
		private void InitializeComponent()
		{
			this.picImage = new System.Windows.Forms.PictureBox();
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblDescription = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.picImage)).BeginInit();
			this.SuspendLayout();
			// 
			// picImage
			// 
			this.picImage.Location = new System.Drawing.Point(8, 8);
			this.picImage.Name = "picImage";
			this.picImage.Size = new System.Drawing.Size(48, 48);
			this.picImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.picImage.TabStop = false;
			// 
			// lblTitle
			// 
			this.lblTitle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.lblTitle.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.lblTitle.Location = new System.Drawing.Point(64, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(380, 22);
			// 
			// lblDescription
			// 
			this.lblDescription.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.lblDescription.Location = new System.Drawing.Point(64, 32);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(380, 34);
			// 
			// HeaderControl
			// 
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.picImage);
			this.Name = "HeaderControl";
			this.Size = new System.Drawing.Size(450, 70);
			((System.ComponentModel.ISupportInitialize)(this.picImage)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
