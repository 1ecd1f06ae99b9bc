/*
 * Lets the user choose one company from a list. The caller passes the companies to the ShowDialog
 * overload, which refills the list, selects the first entry and shows the form. Each item is shown
 * by its ToString, which for EnterpriseInfo is its name. After an OK result, SelectedEnterprise
 * gives the chosen item.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WinApp.Anvisa
{
	/// <summary>
	/// Lets the user pick, among the companies the ANVISA login represents, the one to work with.
	/// </summary>
	public class DlgEnterpriseSelection : Form
	{
		private ListBox lstEnterprises = new ListBox();
		private Button btnOk = new Button();
		private Button btnCancel = new Button();

		public DlgEnterpriseSelection()
		{
			this.Text = "Selecione a Farmácia ou Drogaria";
			this.ClientSize = new Size(400, 230);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterParent;
			lstEnterprises.SetBounds(12, 12, 376, 176);
			// A double-click on an entry works the same as OK.
			lstEnterprises.DoubleClick += new EventHandler(btnOk_Click);
			btnOk.Text = "OK";
			btnOk.SetBounds(232, 196, 75, 23);
			btnOk.Click += new EventHandler(btnOk_Click);
			btnCancel.Text = "Cancelar";
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.SetBounds(313, 196, 75, 23);
			this.AcceptButton = btnOk;
			this.CancelButton = btnCancel;
			this.Controls.Add(lstEnterprises);
			this.Controls.Add(btnOk);
			this.Controls.Add(btnCancel);
		}

		public EnterpriseInfo SelectedEnterprise
		{
			get { return lstEnterprises.SelectedItem as EnterpriseInfo; }
		}

		public DialogResult ShowDialog(IWin32Window owner, EnterpriseInfo[] enterprises)
		{
			lstEnterprises.Items.Clear();
			lstEnterprises.Items.AddRange(enterprises);
			// With an empty array nothing is selected, so OK does nothing and only Cancel closes
			// the dialog.
			if (enterprises.Length > 0)
			{
				lstEnterprises.SelectedIndex = 0;
			}
			return ShowDialog(owner);
		}

		/// <summary>
		/// Leaves the dialog open while no company is selected.
		/// </summary>
		private void btnOk_Click(object sender, EventArgs e)
		{
			if (SelectedEnterprise != null)
			{
				this.DialogResult = DialogResult.OK;
			}
		}
	}
}
