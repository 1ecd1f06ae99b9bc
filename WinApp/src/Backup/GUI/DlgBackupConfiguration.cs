/*
 * Edits the simple backup's settings, makes a backup on demand and schedules a restore. The
 * constructor builds the controls, loads BackupDir, Online and ScheduleTime from
 * SimpleBackupCopyProvider.Instance.Properties and lists the backups found. The list is rebuilt
 * whenever the user leaves the folder box, accepts a folder in the browser or makes a backup. Only
 * OK writes the settings back, so Backup Now uses the folder typed on screen even if the dialog is
 * later cancelled. Restoring only hands the chosen file to SimpleBackupCopyProvider.Restore, whose
 * result decides the message shown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using WinApp.IdleProcesses;

namespace WinApp.Backup.GUI
{
	/// <summary>
	/// Manutenção › Configurações de Backup: the simple backup's folder, on-line flag and time
	/// (SimpleBackupCopyProvider.Properties, stored on OK); a backup now into the folder on screen;
	/// and a backup chosen from the list (that folder and the periodic backups' folders) to be
	/// restored when the program starts next.
	/// </summary>
	public class DlgBackupConfiguration : Form
	{
		private GroupBox grpSimpleBackup;
		private Label lblBackupDir;
		private TextBox txtBackupDir;
		private Button btnBrowse;
		private CheckBox chkOnline;
		private DateTimePicker dtpScheduleTime;
		private Button btnBackupNow;
		private GroupBox grpRestore;
		private ListBox lstBackups;
		private Button btnRestore;
		private Button btnOk;
		private Button btnCancel;

		public DlgBackupConfiguration()
		{
			this.grpSimpleBackup = new GroupBox();
			this.lblBackupDir = new Label();
			this.txtBackupDir = new TextBox();
			this.btnBrowse = new Button();
			this.chkOnline = new CheckBox();
			this.dtpScheduleTime = new DateTimePicker();
			this.btnBackupNow = new Button();
			this.grpRestore = new GroupBox();
			this.lstBackups = new ListBox();
			this.btnRestore = new Button();
			this.btnOk = new Button();
			this.btnCancel = new Button();

			this.grpSimpleBackup.Text = "Backup Simples";
			this.grpSimpleBackup.SetBounds(12, 12, 400, 130);
			this.lblBackupDir.Text = "Pasta de destino dos arquivos de backup:";
			this.lblBackupDir.SetBounds(10, 20, 380, 16);
			this.txtBackupDir.Name = "txtBackupDir";
			this.txtBackupDir.SetBounds(10, 38, 340, 20);
			// Leaving the box refreshes the list from whatever folder was typed.
			this.txtBackupDir.Leave += new EventHandler(this.txtBackupDir_Leave);
			this.btnBrowse.Text = "...";
			this.btnBrowse.SetBounds(356, 37, 34, 22);
			this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
			this.chkOnline.Name = "chkOnline";
			this.chkOnline.Text = "Fazer o backup automaticamente todos os dias, às";
			this.chkOnline.SetBounds(10, 66, 290, 20);
			this.dtpScheduleTime.Name = "dtpScheduleTime";
			this.dtpScheduleTime.Format = DateTimePickerFormat.Time;
			this.dtpScheduleTime.ShowUpDown = true;
			this.dtpScheduleTime.SetBounds(300, 66, 90, 20);
			this.btnBackupNow.Name = "btnBackupNow";
			this.btnBackupNow.Text = "Fazer Backup &Agora";
			this.btnBackupNow.SetBounds(250, 96, 140, 23);
			this.btnBackupNow.Click += new EventHandler(this.btnBackupNow_Click);
			this.grpSimpleBackup.Controls.AddRange(new Control[] { this.lblBackupDir, this.txtBackupDir, this.btnBrowse,
				this.chkOnline, this.dtpScheduleTime, this.btnBackupNow });

			this.grpRestore.Text = "Restaurar Backup";
			this.grpRestore.SetBounds(12, 150, 400, 170);
			this.lstBackups.Name = "lstBackups";
			this.lstBackups.SetBounds(10, 20, 380, 108);
			this.btnRestore.Name = "btnRestore";
			this.btnRestore.Text = "&Restaurar na Próxima Execução";
			this.btnRestore.SetBounds(200, 136, 190, 23);
			this.btnRestore.Click += new EventHandler(this.btnRestore_Click);
			this.grpRestore.Controls.AddRange(new Control[] { this.lstBackups, this.btnRestore });

			this.btnOk.Name = "btnOk";
			this.btnOk.Text = "OK";
			this.btnOk.SetBounds(256, 330, 75, 23);
			this.btnOk.Click += new EventHandler(this.btnOk_Click);
			this.btnCancel.Text = "Cancelar";
			this.btnCancel.SetBounds(337, 330, 75, 23);
			this.btnCancel.DialogResult = DialogResult.Cancel;

			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(424, 365);
			this.Controls.AddRange(new Control[] { this.grpSimpleBackup, this.grpRestore, this.btnOk, this.btnCancel });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Configurações de Backup";

			SimpleBackupCopyProperties properties = SimpleBackupCopyProvider.Instance.Properties;
			this.txtBackupDir.Text = properties.BackupDir;
			this.chkOnline.Checked = properties.Online;
			// The picker needs a full DateTime, so the stored time of day is added to today's
			// date; OK keeps only its TimeOfDay.
			this.dtpScheduleTime.Value = DateTime.Today.Add(properties.ScheduleTime);
			this.FillBackups();
		}

		/// <summary>
		/// The backups in the folder on screen and in the periodic backups' folders, newest first.
		/// </summary>
		private void FillBackups()
		{
			// Takes *.ibk files from the top level of the folder on screen and from every
			// subfolder of Backups under the program's folder. An empty or missing folder is
			// skipped.
			List<string> files = new List<string>();
			if (this.txtBackupDir.Text.Length > 0 && Directory.Exists(this.txtBackupDir.Text))
				files.AddRange(Directory.GetFiles(this.txtBackupDir.Text, "*.ibk"));
			string periodicDir = AppDomain.CurrentDomain.BaseDirectory + "Backups";
			if (Directory.Exists(periodicDir))
				files.AddRange(Directory.GetFiles(periodicDir, "*.ibk", SearchOption.AllDirectories));
			// Comparing y to x sorts the files by last write time, newest first.
			files.Sort(delegate(string x, string y) { return File.GetLastWriteTime(y).CompareTo(File.GetLastWriteTime(x)); });

			this.lstBackups.Items.Clear();
			foreach (string file in files)
				this.lstBackups.Items.Add(file);
		}

		/// <summary>
		/// The list is refreshed on leaving the box rather than on each keystroke, so partly typed
		/// paths are not searched.
		/// </summary>
		private void txtBackupDir_Leave(object sender, EventArgs e)
		{
			this.FillBackups();
		}

		private void btnBrowse_Click(object sender, EventArgs e)
		{
			using (FolderBrowserDialog dlg = new FolderBrowserDialog())
			{
				// The browser opens at the folder on screen, and the list is refreshed only when a
				// folder is accepted.
				dlg.SelectedPath = this.txtBackupDir.Text;
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					this.txtBackupDir.Text = dlg.SelectedPath;
					this.FillBackups();
				}
			}
		}

		private void btnBackupNow_Click(object sender, EventArgs e)
		{
			string dir = this.txtBackupDir.Text;
			// The check uses the text on screen, not the stored setting.
			if (dir.Length == 0 || !Directory.Exists(dir))
			{
				MessageBox.Show(this, "Selecione uma pasta de destino válida para o backup.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// Names the file by the current time with the hours first: a backup at 14:05:09 gives
			// Backup_14_05_09_, followed by the day, the month and the four-digit year, then .ibk.
			string fileName = Path.Combine(dir, "Backup_" + DateTime.Now.ToString("HH_mm_ss_dd_MM_yyyy") + ".ibk");
			Cursor = Cursors.WaitCursor;
			try
			{
				// The target path goes to the provider inside its argument text as filename= with
				// the path in double quotes.
				BackupIdleProcess.Instance.DoBackupNow(SimpleBackupCopyProvider.PROVIDER_NAME, "filename=\"" + fileName + "\"");
			}
			catch (Exception exc)
			{
				// The cursor is reset before the error box, so the box does not appear under a
				// wait cursor.
				Cursor = Cursors.Default;
				MessageBox.Show(this, "Erro ao tentar efetuar o backup em '" + dir + "'. A mensagem de sistema é '" + exc.Message + "'.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			Cursor = Cursors.Default;
			// Refreshing puts the new file at the top of the list, since it is the newest.
			this.FillBackups();
			MessageBox.Show(this, "O backup foi gravado em '" + fileName + "'.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		private void btnRestore_Click(object sender, EventArgs e)
		{
			// The items are the full paths added by FillBackups; null means nothing is selected.
			string fileName = this.lstBackups.SelectedItem as string;
			if (fileName == null)
			{
				MessageBox.Show(this, "Selecione na lista o backup a restaurar.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			bool scheduled;
			try
			{
				// Restore's result tells whether the file was accepted for the next start, and a
				// thrown exception counts as not accepted.
				scheduled = SimpleBackupCopyProvider.Instance.Restore(fileName);
			}
			catch (Exception)
			{
				// A file that is not a zip at all fails to open.
				scheduled = false;
			}
			if (scheduled)
				MessageBox.Show(this, "O backup '" + fileName + "' será restaurado na próxima vez que o programa for iniciado.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
			else
				MessageBox.Show(this, "O arquivo '" + fileName + "' não é um backup válido.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			// Copies the three fields into the provider's Properties object and then closes with
			// OK; Cancel leaves that object untouched.
			SimpleBackupCopyProperties properties = SimpleBackupCopyProvider.Instance.Properties;
			properties.BackupDir = this.txtBackupDir.Text;
			properties.Online = this.chkOnline.Checked;
			properties.ScheduleTime = this.dtpScheduleTime.Value.TimeOfDay;
			this.DialogResult = DialogResult.OK;
		}
	}
}
