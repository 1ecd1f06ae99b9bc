namespace TalnoZa
{
    partial class HyperTextBoxItems
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tipToolTips = new System.Windows.Forms.ToolTip(this.components);
            this.vScroll = new TalnoZa.InternalVScrollBar();
            this.SuspendLayout();
            // 
            // vScroll
            // 
            this.vScroll.Dock = System.Windows.Forms.DockStyle.Right;
            this.vScroll.Location = new System.Drawing.Point(286, 1);
            this.vScroll.Name = "vScroll";
            this.vScroll.Size = new System.Drawing.Size(17, 222);
            this.vScroll.TabIndex = 1;
            this.vScroll.ValueChanged += new System.EventHandler(this.vScroll_ValueChanged);
            this.vScroll.KeyPageUpPressed += new System.EventHandler(this.vScroll_KeyPageUpPressed);
            this.vScroll.KeyUpPressed += new System.EventHandler(this.vScroll_KeyUpPressed);
            this.vScroll.KeyPageDownPressed += new System.EventHandler(this.vScroll_KeyPageDownPressed);
            this.vScroll.KeyDownPressed += new System.EventHandler(this.vScroll_KeyDownPressed);
            this.vScroll.KeyEnterPressed += new System.EventHandler(this.vScroll_KeyEnterPressed);
            // 
            // HyperTextBoxItems
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(304, 224);
            this.Controls.Add(this.vScroll);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "HyperTextBoxItems";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.ShowInTaskbar = false;
            this.Text = "HyperTextBoxItems";
            this.TopMost = true;
            this.ResumeLayout(false);

        }

        #endregion
    }
}
