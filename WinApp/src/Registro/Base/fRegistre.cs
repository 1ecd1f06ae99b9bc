/*
 * Shows a modal dialog saying how many evaluation days remain, with a progress bar filled in
 * proportion to those days and an OK button that closes the dialog with DialogResult.OK.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace WinApp.Registro.Base
{
	/// <summary>
	/// Summary description for fRegistre.
	/// </summary>
	public class fRegistre : System.Windows.Forms.Form
	{
		protected System.Windows.Forms.ProgressBar pbProgresso;
		protected System.Windows.Forms.Label lblMensagem;
		protected System.Windows.Forms.Button btnOK;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public fRegistre()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pbProgresso = new System.Windows.Forms.ProgressBar();
			this.lblMensagem = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// pbProgresso
			// 
			this.pbProgresso.Location = new System.Drawing.Point(10, 126);
			this.pbProgresso.Name = "pbProgresso";
			this.pbProgresso.Size = new System.Drawing.Size(381, 23);
			this.pbProgresso.TabIndex = 0;
			// 
			// lblMensagem
			// 
			this.lblMensagem.AutoSize = true;
			this.lblMensagem.BackColor = System.Drawing.Color.Transparent;
			this.lblMensagem.Location = new System.Drawing.Point(12, 101);
			this.lblMensagem.Name = "lblMensagem";
			this.lblMensagem.Size = new System.Drawing.Size(64, 13);
			this.lblMensagem.TabIndex = 1;
			this.lblMensagem.Text = "[mensagem]";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(255, 158);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(136, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "Ok";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// fRegistre
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(405, 204);
			this.Controls.Add(this.lblMensagem);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.pbProgresso);
			this.Name = "fRegistre";
			this.Text = "Registro";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public void MostraTelaDeRegistro(int intNumDias, int intValidadeTotal)
		{
			this.lblMensagem.Text = "Faltam " + intNumDias + " dias para sua licença de avaliação terminar...";
			// Maximum is set before Value so the value is checked against the new range, and
			// ProgressBar throws if intNumDias is negative or above intValidadeTotal. Example: 5
			// days of 30 fills one sixth of the bar.
			this.pbProgresso.Maximum = intValidadeTotal;
			this.pbProgresso.Value = intNumDias;
			this.ShowDialog();
		}
	}
}
