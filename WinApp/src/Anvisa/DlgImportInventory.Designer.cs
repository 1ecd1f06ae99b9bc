namespace WinApp.Anvisa
{
	partial class DlgImportInventory
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pnlInfo = new System.Windows.Forms.Panel();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.txtResponse = new System.Windows.Forms.TextBox();
			this.pnlAction = new System.Windows.Forms.Panel();
			this.picError = new System.Windows.Forms.PictureBox();
			this.picDone = new System.Windows.Forms.PictureBox();
			this.picSending = new System.Windows.Forms.PictureBox();
			this.pnlSenderImage = new System.Windows.Forms.Panel();
			this.picSenderImage = new System.Windows.Forms.PictureBox();
			this.prgProgress = new TalnoZa.Progress.XProgressControl();
			this.tmrUpdate = new System.Windows.Forms.Timer( this.components );
			this.pnlInfo.SuspendLayout();
			this.panel2.SuspendLayout();
			this.pnlAction.SuspendLayout();
			( ( System.ComponentModel.ISupportInitialize ) ( this.picError ) ).BeginInit();
			( ( System.ComponentModel.ISupportInitialize ) ( this.picDone ) ).BeginInit();
			( ( System.ComponentModel.ISupportInitialize ) ( this.picSending ) ).BeginInit();
			this.pnlSenderImage.SuspendLayout();
			( ( System.ComponentModel.ISupportInitialize ) ( this.picSenderImage ) ).BeginInit();
			this.SuspendLayout();
			// 
			// pnlInfo
			// 
			this.pnlInfo.BackColor = System.Drawing.Color.White;
			this.pnlInfo.Controls.Add( this.label3 );
			this.pnlInfo.Controls.Add( this.label2 );
			this.pnlInfo.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlInfo.Location = new System.Drawing.Point( 0, 0 );
			this.pnlInfo.Name = "pnlInfo";
			this.pnlInfo.Size = new System.Drawing.Size( 333, 55 );
			this.pnlInfo.TabIndex = 0;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
			this.label3.Location = new System.Drawing.Point( 3, 39 );
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size( 121, 13 );
			this.label3.TabIndex = 1;
			this.label3.Text = "Por favor, aguarde...";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point( 3, 4 );
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size( 311, 27 );
			this.label2.TabIndex = 0;
			this.label2.Text = "Importando o seu inventário a partir da ANVISA.\r\nEste processo pode demorar alguns minutos.";
			// 
			// panel2
			// 
			this.panel2.Controls.Add( this.label1 );
			this.panel2.Controls.Add( this.txtResponse );
			this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel2.Location = new System.Drawing.Point( 0, 154 );
			this.panel2.Name = "panel2";
			this.panel2.Padding = new System.Windows.Forms.Padding( 0, 20, 0, 0 );
			this.panel2.Size = new System.Drawing.Size( 333, 187 );
			this.panel2.TabIndex = 1;
			this.panel2.Paint += new System.Windows.Forms.PaintEventHandler( this.Panels_Paint );
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
			this.label1.Location = new System.Drawing.Point( 3, 3 );
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size( 60, 13 );
			this.label1.TabIndex = 1;
			this.label1.Text = "Resposta";
			// 
			// txtResponse
			// 
			this.txtResponse.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtResponse.Location = new System.Drawing.Point( 0, 20 );
			this.txtResponse.Multiline = true;
			this.txtResponse.Name = "txtResponse";
			this.txtResponse.ReadOnly = true;
			this.txtResponse.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtResponse.Size = new System.Drawing.Size( 333, 167 );
			this.txtResponse.TabIndex = 0;
			// 
			// pnlAction
			// 
			this.pnlAction.Controls.Add( this.prgProgress );
			this.pnlAction.Controls.Add( this.picError );
			this.pnlAction.Controls.Add( this.picDone );
			this.pnlAction.Controls.Add( this.picSending );
			this.pnlAction.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlAction.Location = new System.Drawing.Point( 0, 120 );
			this.pnlAction.Name = "pnlAction";
			this.pnlAction.Padding = new System.Windows.Forms.Padding( 4 );
			this.pnlAction.Size = new System.Drawing.Size( 333, 34 );
			this.pnlAction.TabIndex = 2;
			this.pnlAction.Paint += new System.Windows.Forms.PaintEventHandler( this.Panels_Paint );
			// 
			// picError
			// 
			this.picError.Image = global::WinApp.Properties.Resources.sender_error;
			this.picError.Location = new System.Drawing.Point( 91, 153 );
			this.picError.Name = "picError";
			this.picError.Size = new System.Drawing.Size( 100, 50 );
			this.picError.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.picError.TabIndex = 1;
			this.picError.TabStop = false;
			this.picError.Visible = false;
			// 
			// picDone
			// 
			this.picDone.Image = global::WinApp.Properties.Resources.sender_done;
			this.picDone.Location = new System.Drawing.Point( 91, 97 );
			this.picDone.Name = "picDone";
			this.picDone.Size = new System.Drawing.Size( 100, 50 );
			this.picDone.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.picDone.TabIndex = 1;
			this.picDone.TabStop = false;
			this.picDone.Visible = false;
			// 
			// picSending
			// 
			this.picSending.Image = global::WinApp.Properties.Resources.sender_anim;
			this.picSending.Location = new System.Drawing.Point( 91, 41 );
			this.picSending.Name = "picSending";
			this.picSending.Size = new System.Drawing.Size( 100, 50 );
			this.picSending.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.picSending.TabIndex = 1;
			this.picSending.TabStop = false;
			this.picSending.Visible = false;
			// 
			// pnlSenderImage
			// 
			this.pnlSenderImage.BackColor = System.Drawing.Color.White;
			this.pnlSenderImage.Controls.Add( this.picSenderImage );
			this.pnlSenderImage.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlSenderImage.Location = new System.Drawing.Point( 0, 55 );
			this.pnlSenderImage.Name = "pnlSenderImage";
			this.pnlSenderImage.Padding = new System.Windows.Forms.Padding( 3 );
			this.pnlSenderImage.Size = new System.Drawing.Size( 333, 65 );
			this.pnlSenderImage.TabIndex = 3;
			// 
			// picSenderImage
			// 
			this.picSenderImage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.picSenderImage.Image = global::WinApp.Properties.Resources.import_anim;
			this.picSenderImage.Location = new System.Drawing.Point( 3, 3 );
			this.picSenderImage.Name = "picSenderImage";
			this.picSenderImage.Size = new System.Drawing.Size( 327, 59 );
			this.picSenderImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.picSenderImage.TabIndex = 0;
			this.picSenderImage.TabStop = false;
			// 
			// prgProgress
			// 
			this.prgProgress.Current = ( ( long ) ( 0 ) );
			this.prgProgress.Dock = System.Windows.Forms.DockStyle.Fill;
			this.prgProgress.Location = new System.Drawing.Point( 4, 4 );
			this.prgProgress.Maximum = ( ( long ) ( 100 ) );
			this.prgProgress.Name = "prgProgress";
			this.prgProgress.Size = new System.Drawing.Size( 325, 26 );
			this.prgProgress.TabIndex = 2;
			// 
			// tmrUpdate
			// 
			this.tmrUpdate.Enabled = true;
			this.tmrUpdate.Tick += new System.EventHandler( this.tmrUpdate_Tick );
			// 
			// DlgImportInventory
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size( 333, 341 );
			this.ControlBox = false;
			this.Controls.Add( this.pnlAction );
			this.Controls.Add( this.panel2 );
			this.Controls.Add( this.pnlSenderImage );
			this.Controls.Add( this.pnlInfo );
			this.Font = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DlgImportInventory";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Importando Inventário";
			this.Load += new System.EventHandler( this.DlgImportInventory_Load );
			this.pnlInfo.ResumeLayout( false );
			this.pnlInfo.PerformLayout();
			this.panel2.ResumeLayout( false );
			this.panel2.PerformLayout();
			this.pnlAction.ResumeLayout( false );
			( ( System.ComponentModel.ISupportInitialize ) ( this.picError ) ).EndInit();
			( ( System.ComponentModel.ISupportInitialize ) ( this.picDone ) ).EndInit();
			( ( System.ComponentModel.ISupportInitialize ) ( this.picSending ) ).EndInit();
			this.pnlSenderImage.ResumeLayout( false );
			( ( System.ComponentModel.ISupportInitialize ) ( this.picSenderImage ) ).EndInit();
			this.ResumeLayout( false );
		}

		#endregion

		private System.Windows.Forms.Panel pnlInfo;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel pnlAction;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtResponse;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Panel pnlSenderImage;
		private System.Windows.Forms.PictureBox picSenderImage;
		private System.Windows.Forms.PictureBox picError;
		private System.Windows.Forms.PictureBox picDone;
		private System.Windows.Forms.PictureBox picSending;
		private TalnoZa.Progress.XProgressControl prgProgress;
		private System.Windows.Forms.Timer tmrUpdate;
	}
}
