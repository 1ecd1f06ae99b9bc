/*
 * Message must be set before the dialog is shown, because OnShown reads its dates. OnShown starts
 * a background worker that logs in, builds a MessageValidator and runs it, forwarding trace lines
 * to the list through BeginInvoke. The worker passes the validator, the outcome and any exception
 * to Finished on the UI thread, which clears mobjThread. OnFormClosing aborts the worker while
 * that field is still set.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using Caldazo.Psicotropicos.Lib.DataObjects;
using WinApp.Anvisa;

namespace WinApp.Sections
{
	/// <summary>
	/// Runs the pre-validation (MessageValidator against the agency) of Message's period off the
	/// UI thread, showing its progress. A clean period closes the dialog with OK; errors are listed
	/// and the dialog then ends with Cancel, as does cancelling while it runs.
	/// </summary>
	public class DlgDiagnosticStatus : Form
	{
		private TopMessage mobjMessage;
		private Thread mobjThread;

		private delegate void TraceHandler(string trace);
		private delegate void FinishedHandler(MessageValidator validator, bool valid, Exception error);

		private Label lblTitle;
		private ListBox lstTrace;
		private ListBox lstErrors;
		private Button btClose;

		public DlgDiagnosticStatus()
		{
			InitializeComponent();
		}

		public TopMessage Message
		{
			get { return mobjMessage; }
			set { mobjMessage = value; }
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			lblTitle.Text = string.Format("Pré-validação das movimentações do dia {0:dd/MM/yyyy} até o dia {1:dd/MM/yyyy}...", mobjMessage.StartDate, mobjMessage.EndDate);
			mobjThread = new Thread(new ThreadStart(RunValidation));
			mobjThread.IsBackground = true;
			mobjThread.Start();
		}

		private void RunValidation()
		{
			MessageValidator validator = null;
			bool valid = false;
			Exception error = null;
			try
			{
				WebAnvisa webAnvisa = new WebAnvisa();
				AddTrace("Conectando à ANVISA...");
				webAnvisa.DoLogin(Singleton.CurrentDrugstore.Instance.Email, Singleton.CurrentDrugstore.Instance.Password, Singleton.CurrentDrugstore.Instance.CompanyCNPJ);
				validator = new MessageValidator(webAnvisa, mobjMessage);
				validator.OnTrace += new MessageValidator.TraceHandler(AddTrace);
				valid = validator.Validate();
			}
			catch (ThreadAbortException)
			{
				// This catch is reached when OnFormClosing aborts the worker; returning skips
				// posting Finished to a form that is closing.
				return;
			}
			catch (Exception ex)
			{
				// Any other failure, including a failed login, is passed on so that Finished can
				// show its message.
				error = ex;
			}
			try
			{
				// BeginInvoke throws InvalidOperationException once the window handle is gone, for
				// example when the form closed just as the worker ended; the result is then
				// dropped.
				this.BeginInvoke(new FinishedHandler(Finished), new object[] { validator, valid, error });
			}
			catch (InvalidOperationException)
			{
			}
		}

		private void AddTrace(string trace)
		{
			// The validator's OnTrace event calls this on the worker thread, so the method
			// re-posts itself to the UI thread, which owns the list box.
			if (this.InvokeRequired)
			{
				try
				{
					this.BeginInvoke(new TraceHandler(AddTrace), new object[] { trace });
				}
				catch (InvalidOperationException)
				{
				}
				return;
			}
			lstTrace.Items.Add(trace);
			// Keeps the newest line in view.
			lstTrace.TopIndex = lstTrace.Items.Count - 1;
		}

		private void Finished(MessageValidator validator, bool valid, Exception error)
		{
			mobjThread = null;
			if (error != null)
			{
				lblTitle.Text = "Não foi possível efetuar a pré-validação.";
				lblTitle.ForeColor = Color.DarkRed;
				lstErrors.Items.Add(error.Message);
			}
			else if (valid)
			{
				this.DialogResult = DialogResult.OK;
				this.Close();
				return;
			}
			else
			{
				// Reached when there was no exception but valid is false, so validator exists and
				// Errors holds what it found.
				lblTitle.Text = string.Format("Foram encontrados {0} erro(s) na pré-validação. Corrija-os antes de enviar.", validator.Errors.Count);
				lblTitle.ForeColor = Color.DarkRed;
				foreach (ValidationError validationError in validator.Errors)
					lstErrors.Items.Add(validationError.ErrorDescription);
			}
			// Both failure paths keep the dialog open and show the error list; the button still
			// returns Cancel, and only its caption changes.
			lstErrors.Visible = true;
			btClose.Text = "&Fechar";
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (mobjThread != null)
			{
				mobjThread.Abort();
				mobjThread = null;
			}
			base.OnFormClosing(e);
		}

		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.lstTrace = new System.Windows.Forms.ListBox();
			this.lstErrors = new System.Windows.Forms.ListBox();
			this.btClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.lblTitle.Location = new System.Drawing.Point(12, 9);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(496, 30);
			this.lblTitle.TabIndex = 0;
			// 
			// lstTrace
			// 
			this.lstTrace.IntegralHeight = false;
			this.lstTrace.Location = new System.Drawing.Point(12, 42);
			this.lstTrace.Name = "lstTrace";
			this.lstTrace.Size = new System.Drawing.Size(496, 90);
			this.lstTrace.TabIndex = 1;
			// 
			// lstErrors
			// 
			this.lstErrors.HorizontalScrollbar = true;
			this.lstErrors.IntegralHeight = false;
			this.lstErrors.Location = new System.Drawing.Point(12, 138);
			this.lstErrors.Name = "lstErrors";
			this.lstErrors.Size = new System.Drawing.Size(496, 150);
			this.lstErrors.TabIndex = 2;
			this.lstErrors.Visible = false;
			// 
			// btClose
			// 
			this.btClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btClose.Location = new System.Drawing.Point(433, 296);
			this.btClose.Name = "btClose";
			this.btClose.Size = new System.Drawing.Size(75, 23);
			this.btClose.TabIndex = 3;
			this.btClose.Text = "&Cancelar";
			// 
			// DlgDiagnosticStatus
			// 
			this.CancelButton = this.btClose;
			this.ClientSize = new System.Drawing.Size(520, 330);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.lstTrace);
			this.Controls.Add(this.lstErrors);
			this.Controls.Add(this.btClose);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DlgDiagnosticStatus";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Diagnóstico com Pré-Validação";
			this.ResumeLayout(false);
		}
	}
}
