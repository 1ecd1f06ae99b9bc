/*
 * GenerateReport is the single path to a report: it runs the OnBeforeGenerateReport hook, gets the
 * template text from GetTemplate, lets ReportTransformer.Instance turn it into HTML, shows that in
 * the browser and enables printing. The base never calls GenerateReport itself, so a subclass must
 * call it, for example from a button in pnlFilter.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.Reports;

namespace WinApp.Sections.Reports
{
	/// <summary>
	/// Base of the report dialogs: the subclass lays its options out in pnlFilter, passes them to
	/// ReportTransformer in OnBeforeGenerateReport and gives its template in GetTemplate;
	/// GenerateReport fills the template and shows the HTML, which can then be printed.
	/// </summary>
	public abstract class DlgReportBase : Form
	{
		protected Panel pnlFilter;
		protected Label lblTitle;
		protected Label lblDescription;
		protected PictureBox picIcon;
		private Panel pnlHeader;
		private Panel pnlReport;
		private WebBrowser wbReport;
		private Button btPrint;
		private string mstrHtml;

		protected DlgReportBase()
		{
			InitializeComponent();
		}

		protected virtual void OnBeforeGenerateReport()
		{
		}

		protected abstract string GetTemplate();

		/// <summary>
		/// Reads a report template embedded in the Caldazo.Psicotropicos.Lib assembly.
		/// </summary>
		protected string LoadTemplateFromResource(string name)
		{
			// Looks in the assembly that defines ReportTransformer, so name must be a full
			// manifest resource name in that assembly.
			Assembly lib = typeof(ReportTransformer).Assembly;
			using (Stream stream = lib.GetManifestResourceStream(name))
			{
				// A missing resource gives a null stream, which becomes a FileNotFoundException
				// carrying the name.
				if (stream == null)
					throw new FileNotFoundException("Modelo de relatório não encontrado.", name);
				using (StreamReader reader = new StreamReader(stream))
					return reader.ReadToEnd();
			}
		}

		protected void GenerateReport()
		{
			// The finally block restores the cursor even if a hook or the transform throws; in
			// that case btPrint keeps its earlier state.
			Cursor = Cursors.WaitCursor;
			try
			{
				OnBeforeGenerateReport();
				mstrHtml = ReportTransformer.Instance.GetHTML(GetTemplate());
				wbReport.DocumentText = mstrHtml;
				btPrint.Enabled = true;
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

		private void btPrint_Click(object sender, EventArgs e)
		{
			// Opens the browser's print dialog for the document currently shown.
			wbReport.ShowPrintDialog();
		}

		private void InitializeComponent()
		{
			this.pnlHeader = new System.Windows.Forms.Panel();
			this.picIcon = new System.Windows.Forms.PictureBox();
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblDescription = new System.Windows.Forms.Label();
			this.pnlFilter = new System.Windows.Forms.Panel();
			this.pnlReport = new System.Windows.Forms.Panel();
			this.wbReport = new System.Windows.Forms.WebBrowser();
			this.btPrint = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
			this.pnlHeader.SuspendLayout();
			this.pnlReport.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlHeader
			// 
			this.pnlHeader.BackColor = System.Drawing.Color.White;
			this.pnlHeader.Controls.Add(this.btPrint);
			this.pnlHeader.Controls.Add(this.lblDescription);
			this.pnlHeader.Controls.Add(this.lblTitle);
			this.pnlHeader.Controls.Add(this.picIcon);
			this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlHeader.Name = "pnlHeader";
			this.pnlHeader.Size = new System.Drawing.Size(613, 56);
			// 
			// picIcon
			// 
			this.picIcon.Location = new System.Drawing.Point(8, 4);
			this.picIcon.Name = "picIcon";
			this.picIcon.Size = new System.Drawing.Size(48, 48);
			this.picIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.picIcon.TabStop = false;
			// 
			// lblTitle
			// 
			this.lblTitle.AutoSize = true;
			this.lblTitle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.lblTitle.Location = new System.Drawing.Point(62, 12);
			this.lblTitle.Name = "lblTitle";
			// 
			// lblDescription
			// 
			this.lblDescription.AutoSize = true;
			this.lblDescription.Location = new System.Drawing.Point(62, 30);
			this.lblDescription.Name = "lblDescription";
			// 
			// btPrint
			// 
			this.btPrint.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btPrint.Enabled = false;
			this.btPrint.Location = new System.Drawing.Point(530, 16);
			this.btPrint.Name = "btPrint";
			this.btPrint.Size = new System.Drawing.Size(75, 23);
			this.btPrint.Text = "&Imprimir";
			this.btPrint.Click += new System.EventHandler(this.btPrint_Click);
			// 
			// pnlFilter
			// 
			this.pnlFilter.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlFilter.Name = "pnlFilter";
			this.pnlFilter.Size = new System.Drawing.Size(613, 100);
			// 
			// pnlReport
			// 
			this.pnlReport.Controls.Add(this.wbReport);
			this.pnlReport.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlReport.Name = "pnlReport";
			// 
			// wbReport
			// 
			this.wbReport.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wbReport.Name = "wbReport";
			// 
			// DlgReportBase
			// 
			this.ClientSize = new System.Drawing.Size(613, 413);
			this.Controls.Add(this.pnlReport);
			this.Controls.Add(this.pnlFilter);
			this.Controls.Add(this.pnlHeader);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "DlgReportBase";
			((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
			this.pnlHeader.ResumeLayout(false);
			this.pnlHeader.PerformLayout();
			this.pnlReport.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
