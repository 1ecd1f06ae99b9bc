/*
 * Hosts an InputControl under a fixed header in a non-resizable dialog. Nothing here reads the
 * inner control's data; the form only places the control and sizes itself around it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WinApp.Sections.Inputs;

namespace WinApp.Sections.SubSections
{
	/// <summary>
	/// Modal host of an InputControl: confirming the form closes the dialog with OK, cancelling
	/// it closes with Cancel.
	/// </summary>
	public class DlgInputControlContainer : Form
	{
		private HeaderControl hdHeader;
		private Panel pnlInput;
		private InputControl mobjInnerControl;

		public DlgInputControlContainer()
		{
			InitializeComponent();
		}

		public string Description
		{
			get { return hdHeader.Description; }
			set { hdHeader.Description = value; }
		}

		public InputControl InnerControl
		{
			get { return mobjInnerControl; }
			set
			{
				// Clearing first means a new control replaces the old one, and assigning null just
				// empties the dialog.
				pnlInput.Controls.Clear();
				mobjInnerControl = value;
				if (value != null)
				{
					value.ShowCancel = true;
					// Sizes the dialog before docking. For example, a 400×150 control under the
					// 70-high header gives 625×220 while the header is 625 wide, so the width
					// never drops below the header's.
					ClientSize = new Size(Math.Max(value.Width, hdHeader.Width), hdHeader.Height + value.Height);
					value.Dock = DockStyle.Fill;
					pnlInput.Controls.Add(value);
				}
			}
		}

		private void InitializeComponent()
		{
			this.hdHeader = new WinApp.Sections.HeaderControl();
			this.pnlInput = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// hdHeader
			// 
			this.hdHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.hdHeader.Name = "hdHeader";
			this.hdHeader.Size = new System.Drawing.Size(625, 70);
			this.hdHeader.Title = "Cadastro";
			// 
			// pnlInput
			// 
			this.pnlInput.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlInput.Name = "pnlInput";
			// 
			// DlgInputControlContainer
			// 
			this.ClientSize = new System.Drawing.Size(625, 222);
			this.Controls.Add(this.pnlInput);
			this.Controls.Add(this.hdHeader);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DlgInputControlContainer";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Cadastro";
			this.ResumeLayout(false);
		}
	}
}
