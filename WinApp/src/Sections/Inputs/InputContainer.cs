/*
 * Builds a tab strip of button-style radio buttons above a panel that shows the form of the
 * selected tab. Each AddInput call records a tab, wires its button and tooltip, grows the
 * container to the tallest form and selects the first tab when none is selected. Key presses first
 * try the CTRL shortcuts of the tabs; anything else goes to the selected form. The section owner
 * set here is handed to every form, both those already present and those added later.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TalnoZa.Shortcuts;
using TalnoZa.ToolTips;

namespace WinApp.Sections.Inputs
{
	/// <summary>
	/// The insert panel of a TableSectionControl: one tab button per insert form and the form of
	/// the selected tab below them. CTRL plus a tab's key selects that tab (Keys.Back means none).
	/// </summary>
	public class InputContainer : UserControl, IShortcutControl
	{
		private const int TABS_HEIGHT = 28;

		private class InputTab
		{
			public RadioButton Button;
			public InputControl Input;
			public bool Control;
			public Keys Key;
		}

		private FlowLayoutPanel pnlTabs;
		private Panel pnlInput;
		private List<InputTab> mobjTabs = new List<InputTab>();
		private MultipleToolTips mobjShortcutTips = new MultipleToolTips();
		private TableSectionControl mobjSectionOwner;
		/// <summary>
		/// -1 means no tab is selected; it stays so while the list is empty.
		/// </summary>
		private int mintTabSelected = -1;

		public InputContainer()
		{
			pnlTabs = new FlowLayoutPanel();
			pnlTabs.Dock = DockStyle.Top;
			pnlTabs.Height = TABS_HEIGHT;
			pnlInput = new Panel();
			pnlInput.Dock = DockStyle.Fill;
			Controls.Add(pnlInput);
			Controls.Add(pnlTabs);
			Height = TABS_HEIGHT;
		}

		public TableSectionControl SectionOwner
		{
			get { return mobjSectionOwner; }
			set
			{
				mobjSectionOwner = value;
				foreach (InputTab tab in mobjTabs)
					tab.Input.SectionOwner = value;
			}
		}

		public int TabSelected
		{
			get { return mintTabSelected; }
			set
			{
				// An out-of-range index is ignored and keeps the current selection.
				if (value < 0 || value >= mobjTabs.Count)
					return;
				mintTabSelected = value;
				InputTab tab = mobjTabs[value];
				tab.Button.Checked = true;
				pnlInput.Controls.Clear();
				tab.Input.Dock = DockStyle.Fill;
				pnlInput.Controls.Add(tab.Input);
			}
		}

		public void AddInput(string title, string subtitle, bool control, Keys key, InputControl input)
		{
			InputTab tab = new InputTab();
			tab.Input = input;
			tab.Control = control;
			tab.Key = key;
			tab.Button = new RadioButton();
			tab.Button.Appearance = Appearance.Button;
			tab.Button.AutoSize = true;
			tab.Button.Text = title;
			tab.Button.Tag = tab;
			tab.Button.Click += new EventHandler(TabButton_Click);
			input.SectionOwner = mobjSectionOwner;
			mobjTabs.Add(tab);
			pnlTabs.Controls.Add(tab.Button);
			// Only tabs with a CTRL shortcut get a tooltip, which ShowShortcuts displays.
			if (control && key != Keys.Back)
				mobjShortcutTips.Add(tab.Button, subtitle);

			UpdateHeight();
			if (mintTabSelected < 0)
				TabSelected = 0;
		}

		public void RemoveInput(InputControl input)
		{
			int index = mobjTabs.FindIndex(delegate(InputTab t) { return t.Input == input; });
			if (index < 0)
				return;
			InputTab tab = mobjTabs[index];
			mobjShortcutTips.Remove(tab.Button);
			pnlTabs.Controls.Remove(tab.Button);
			pnlInput.Controls.Remove(input);
			mobjTabs.RemoveAt(index);
			// Clearing the index lets TabSelected = 0 pick the first remaining tab; with no tabs
			// left that call is ignored and the index stays -1.
			mintTabSelected = -1;
			UpdateHeight();
			TabSelected = 0;
		}

		private void UpdateHeight()
		{
			int height = 0;
			foreach (InputTab tab in mobjTabs)
				height = Math.Max(height, tab.Input.Height);
			// Forms of 152 and 180 pixels give a height of 28 + 180 = 208.
			Height = TABS_HEIGHT + height;
		}

		private void TabButton_Click(object sender, EventArgs e)
		{
			TabSelected = mobjTabs.IndexOf((InputTab)((Control)sender).Tag);
		}

		#region IShortcutControl Members

		public void SolveShortcut(object sender, KeyEventArgs e)
		{
			if (e.Control)
			{
				for (int i = 0; i < mobjTabs.Count; i++)
				{
					// The first tab whose key matches wins, and the key press is swallowed.
					if (mobjTabs[i].Control && mobjTabs[i].Key != Keys.Back && mobjTabs[i].Key == e.KeyCode)
					{
						TabSelected = i;
						mobjTabs[i].Input.Focus();
						e.SuppressKeyPress = true;
						return;
					}
				}
			}
			// Unmatched keys, such as CTRL+ENTER, reach the selected form, which by default
			// confirms on that key.
			if (mintTabSelected >= 0)
				mobjTabs[mintTabSelected].Input.SolveShortcut(sender, e);
		}

		public void ShowShortcuts()
		{
			mobjShortcutTips.ShowAll();
		}

		public void HideShortcuts()
		{
			mobjShortcutTips.HideAll();
		}

		#endregion
	}
}
