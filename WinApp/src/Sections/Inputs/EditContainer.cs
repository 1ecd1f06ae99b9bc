/*
 * Hosts the one InputControl being edited, always switching it to the Edit role, handing it the
 * owning section and taking its height before docking it to fill. The owner reaches the inner
 * control whichever of the two properties is set last.
 */
using System;
using System.Windows.Forms;

namespace WinApp.Sections.Inputs
{
	/// <summary>
	/// The edit panel of a TableSectionControl: holds the edit form of the selected row.
	/// </summary>
	public class EditContainer : UserControl
	{
		private InputControl mobjInnerControl;
		private TableSectionControl mobjSectionOwner;

		public TableSectionControl SectionOwner
		{
			get { return mobjSectionOwner; }
			set
			{
				mobjSectionOwner = value;
				if (mobjInnerControl != null)
					mobjInnerControl.SectionOwner = value;
			}
		}

		public InputControl InnerControl
		{
			get { return mobjInnerControl; }
			set
			{
				// Setting the same control again keeps it instead of clearing and re-adding it.
				if (mobjInnerControl == value)
					return;
				Controls.Clear();
				mobjInnerControl = value;
				if (value != null)
				{
					value.InputRole = InputControl.InputRoles.Edit;
					value.SectionOwner = mobjSectionOwner;
					Height = value.Height;
					value.Dock = DockStyle.Fill;
					Controls.Add(value);
				}
			}
		}

		public void SolveShortcut(object sender, KeyEventArgs e)
		{
			if (mobjInnerControl != null && Visible)
				mobjInnerControl.SolveShortcut(sender, e);
		}

		public void ShowShortcuts()
		{
		}

		public void HideShortcuts()
		{
		}
	}
}
