using System;
using System.Drawing;
using System.Windows.Forms;

namespace WinApp.Data
{
	/// <summary>
	/// Progress of a catalogue sync (UpdateData). The sync runs on a pool thread, so every call
	/// below is passed to the form's own thread.
	/// </summary>
	public class UpdateInfoForm : Form
	{
		private Label lblMessage;
		private ProgressBar progressBar;
		private Button btnCancel;
		private Timer disposeTimer;
		private volatile bool mblnCancel;

		public UpdateInfoForm()
		{
			this.lblMessage = new Label();
			this.progressBar = new ProgressBar();
			this.btnCancel = new Button();
			this.disposeTimer = new Timer();

			this.lblMessage.Location = new Point(12, 12);
			this.lblMessage.Size = new Size(360, 32);
			this.progressBar.Location = new Point(12, 50);
			this.progressBar.Size = new Size(360, 20);
			this.btnCancel.Location = new Point(297, 80);
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Text = "Cancelar";
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			this.disposeTimer.Tick += new EventHandler(this.disposeTimer_Tick);

			this.ClientSize = new Size(384, 112);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Atualização da base de dados";
		}

		/// <summary>
		/// Asked by the sync between pages; set by the Cancel button.
		/// </summary>
		public bool Cancel
		{
			get { return this.mblnCancel; }
		}

		public void SetMessage(string message)
		{
			this.Run(delegate { this.lblMessage.Text = message; });
		}

		public void SetProgressMaximum(int maximum)
		{
			this.Run(delegate { this.progressBar.Maximum = maximum; });
		}

		public void SetProgressValue(int value)
		{
			this.Run(delegate { this.progressBar.Value = Math.Min(value, this.progressBar.Maximum); });
		}

		/// <summary>
		/// Closes the form once the given time has passed, leaving the last message on screen.
		/// </summary>
		public void DisposeTimer(TimeSpan time)
		{
			this.Run(delegate
			{
				this.btnCancel.Enabled = false;
				this.disposeTimer.Interval = Math.Max(1, (int)time.TotalMilliseconds);
				this.disposeTimer.Start();
			});
		}

		private void Run(MethodInvoker method)
		{
			if (this.IsDisposed)
				return;
			if (this.InvokeRequired)
				this.BeginInvoke(method);
			else
				method();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.mblnCancel = true;
			this.btnCancel.Enabled = false;
		}

		private void disposeTimer_Tick(object sender, EventArgs e)
		{
			this.disposeTimer.Stop();
			this.Close();
			this.Dispose();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				this.disposeTimer.Dispose();
			base.Dispose(disposing);
		}
	}
}
