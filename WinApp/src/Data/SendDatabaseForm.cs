/*
 * Collects a name, an e-mail and a problem description, then sends them to support with a database
 * file through ProblemNotification. The send handler refuses an empty description. It copies the
 * program's database from the application folder into the temp folder, sends that copy and deletes
 * it whatever the outcome. A failure shows the exception message and leaves the dialog open for
 * another try. Success shows a confirmation and closes the dialog with OK.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.Notification;

namespace WinApp.Data
{
	/// <summary>
	/// Manutenção › Enviar Problema de Uso: the user's name, e-mail and the problem, sent to the
	/// support with a copy of the program's database (ProblemNotification).
	/// </summary>
	public class SendDatabaseForm : Form
	{
		/// <summary>
		/// Names both the source file in the application folder and the temporary copy in the temp
		/// folder.
		/// </summary>
		private const string DATABASE_FILE_NAME = "PSICOTROPICOS2.FDB";

		private Label lblName;
		private TextBox txtName;
		private Label lblEmail;
		private TextBox txtEmail;
		private Label lblDescription;
		private TextBox txtDescription;
		private Button btnSend;
		private Button btnCancel;

		public SendDatabaseForm()
		{
			this.lblName = new Label();
			this.txtName = new TextBox();
			this.lblEmail = new Label();
			this.txtEmail = new TextBox();
			this.lblDescription = new Label();
			this.txtDescription = new TextBox();
			this.btnSend = new Button();
			this.btnCancel = new Button();

			this.lblName.SetBounds(12, 12, 360, 16);
			this.lblName.Text = "Nome:";
			this.txtName.SetBounds(12, 30, 360, 20);
			this.lblEmail.SetBounds(12, 56, 360, 16);
			this.lblEmail.Text = "E-mail:";
			this.txtEmail.SetBounds(12, 74, 360, 20);
			this.lblDescription.SetBounds(12, 100, 360, 16);
			this.lblDescription.Text = "Descreva o problema (a base de dados do programa será enviada junto):";
			this.txtDescription.Multiline = true;
			this.txtDescription.ScrollBars = ScrollBars.Vertical;
			this.txtDescription.SetBounds(12, 118, 360, 120);
			this.btnSend.SetBounds(216, 248, 75, 23);
			this.btnSend.Text = "&Enviar";
			this.btnSend.Click += new EventHandler(this.btnSend_Click);
			this.btnCancel.SetBounds(297, 248, 75, 23);
			this.btnCancel.Text = "Cancelar";
			// Cancel has no handler: its DialogResult alone closes the modal dialog.
			this.btnCancel.DialogResult = DialogResult.Cancel;

			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(384, 283);
			this.Controls.AddRange(new Control[] { this.lblName, this.txtName, this.lblEmail, this.txtEmail,
				this.lblDescription, this.txtDescription, this.btnSend, this.btnCancel });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Enviar Problema de Uso";
		}

		private void btnSend_Click(object sender, EventArgs e)
		{
			// Trim makes a description of only spaces or line breaks count as empty. The name and
			// e-mail are sent as typed, with no check.
			if (this.txtDescription.Text.Trim().Length == 0)
			{
				MessageBox.Show(this, "Descreva o problema antes de enviar.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// The database is in use by the program, so a copy of it goes with the mail.
			string database = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DATABASE_FILE_NAME);
			string copy = Path.Combine(Path.GetTempPath(), DATABASE_FILE_NAME);
			Cursor = Cursors.WaitCursor;
			try
			{
				// Overwrite is on, so a copy left in the temp folder by an earlier attempt does
				// not block this one.
				File.Copy(database, copy, true);
				new ProblemNotification(this.txtName.Text, this.txtEmail.Text, this.txtDescription.Text, copy).Send();
			}
			catch (Exception exc)
			{
				Cursor = Cursors.Default;
				MessageBox.Show(this, "Não foi possível enviar o problema. A mensagem de sistema é '" + exc.Message + "'.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				// Returning here keeps the dialog open for a retry, and the finally block below
				// still deletes the copy.
				return;
			}
			finally
			{
				if (File.Exists(copy))
					File.Delete(copy);
			}
			Cursor = Cursors.Default;
			MessageBox.Show(this, "O problema foi enviado ao suporte.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
			// Setting DialogResult closes the dialog that ShowDialog opened.
			this.DialogResult = DialogResult.OK;
		}
	}
}
