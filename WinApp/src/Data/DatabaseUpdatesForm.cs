/*
 * Builds a fixed-size notice dialog entirely in code: a label with a set message and an OK button
 * that is both the AcceptButton and carries DialogResult.OK, so a click or Enter closes the dialog
 * when it is shown with ShowDialog.
 */
using System.Drawing;
using System.Windows.Forms;

namespace WinApp.Data
{
	/// <summary>
	/// The notice DatabaseUpdates.UpdateChemistryData shows while the chemistry data is updated.
	/// </summary>
	public class DatabaseUpdatesForm : Form
	{
		public DatabaseUpdatesForm()
		{
			Label lblMessage = new Label();
			Button btnOk = new Button();
			lblMessage.Text = "Os dados de insumos do programa foram atualizados.";
			lblMessage.SetBounds(12, 12, 360, 40);
			btnOk.Text = "OK";
			btnOk.DialogResult = DialogResult.OK;
			btnOk.SetBounds(297, 60, 75, 23);
			this.Text = "Atualização de dados";
			this.ClientSize = new Size(384, 95);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterParent;
			this.AcceptButton = btnOk;
			this.Controls.Add(lblMessage);
			this.Controls.Add(btnOk);
		}
	}
}
