namespace WinApp.Wizard.Startup
{
    partial class DataConfirmationPage
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.txtAbstract = new System.Windows.Forms.TextBox();
            this.pnlUserArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlUserArea
            // 
            this.pnlUserArea.Controls.Add(this.txtAbstract);
            this.pnlUserArea.Padding = new System.Windows.Forms.Padding(5);
            // 
            // lblDescription
            // 
            this.lblDescription.Text = "Neste passo você deve confirmar os dados abaixo e clicar em concluir, caso esteja tudo correto.";
            // 
            // lblTitle
            // 
            this.lblTitle.Size = new System.Drawing.Size(66, 13);
            this.lblTitle.Text = "Conclusão";
            // 
            // txtAbstract
            // 
            this.txtAbstract.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtAbstract.Location = new System.Drawing.Point(5, 5);
            this.txtAbstract.Multiline = true;
            this.txtAbstract.Name = "txtAbstract";
            this.txtAbstract.ReadOnly = true;
            this.txtAbstract.Size = new System.Drawing.Size(549, 233);
            this.txtAbstract.TabIndex = 0;
            // 
            // DataConfirmationPage
            // 
            this.Name = "DataConfirmationPage";
            this.pnlUserArea.ResumeLayout(false);
            this.pnlUserArea.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TextBox txtAbstract;
    }
}
