using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace WinApp.Sections.SubSections
{
	/// <summary>
	/// Summary description for SearchRecordControl.
	/// </summary>
	public class SearchRecordControl : System.Windows.Forms.UserControl
	{
		#region Member Variables

		private System.ComponentModel.IContainer components;

		#endregion

		#region Constructors

		/// <summary>
		/// This only builds the designer components. The control adds no behaviour or child
		/// controls of its own.
		/// </summary>
		public SearchRecordControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			}
		#endregion
	}
}
