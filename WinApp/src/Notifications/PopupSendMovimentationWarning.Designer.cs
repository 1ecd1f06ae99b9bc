namespace WinApp.Notifications {
	partial class PopupSendMovimentationWarning {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.lnkSendMessage = new System.Windows.Forms.LinkLabel();
			this.label2 = new System.Windows.Forms.Label();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.pictureBox2);
			this.panel1.Controls.Add(this.lnkSendMessage);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.SetChildIndex(this.label2, 0);
			this.panel1.Controls.SetChildIndex(this.lnkSendMessage, 0);
			this.panel1.Controls.SetChildIndex(this.pictureBox2, 0);
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.DeepSkyBlue;
			this.label1.Text = "Deseja Enviar Movimentações?";
			// 
			// lnkSendMessage
			// 
			this.lnkSendMessage.LinkArea = new System.Windows.Forms.LinkArea(0, 11);
			this.lnkSendMessage.Location = new System.Drawing.Point(96, 43);
			this.lnkSendMessage.Name = "lnkSendMessage";
			this.lnkSendMessage.Size = new System.Drawing.Size(149, 29);
			this.lnkSendMessage.TabIndex = 2;
			this.lnkSendMessage.TabStop = true;
			this.lnkSendMessage.Text = "Clique aqui para enviar estas movimentações.";
			this.lnkSendMessage.UseCompatibleTextRendering = true;
			this.lnkSendMessage.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSendMessage_LinkClicked);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(96, 5);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(149, 28);
			this.label2.TabIndex = 3;
			this.label2.Text = "Você possui mais de 5 dias de movimentações válidas.";
			// 
			// pictureBox2
			// 
			this.pictureBox2.Image = global::WinApp.Properties.Resources.send_notification_60;
			this.pictureBox2.Location = new System.Drawing.Point(3, 3);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(60, 60);
			this.pictureBox2.TabIndex = 4;
			this.pictureBox2.TabStop = false;
			// 
			// PopupSendMovimentationWarning
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(255, 141);
			this.Name = "PopupSendMovimentationWarning";
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.LinkLabel lnkSendMessage;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.PictureBox pictureBox2;
	}
}
