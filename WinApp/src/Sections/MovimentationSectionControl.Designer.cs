namespace WinApp.Sections
{
    partial class MovimentationSectionControl
    {
        /// <summary> 
        /// Variável de designer necessária.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Limpar os recursos que estão sendo usados.
        /// </summary>
        /// <param name="disposing">true se for necessário descartar os recursos gerenciados; caso contrário, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código gerado pelo Windows Form Designer

        /// <summary> 
        /// Método necessário para suporte do Designer - não modifique 
        /// o conteúdo deste método com o editor de códigos.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MovimentationSectionControl));
            this.imageListIcon = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.lbLost = new System.Windows.Forms.Label();
            this.lbTransfer = new System.Windows.Forms.Label();
            this.lbSell = new System.Windows.Forms.Label();
            this.lbPurchase = new System.Windows.Forms.Label();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pnlInputsArea.SuspendLayout();
            this.pnlUserArea.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // hdHeader
            // 
            this.hdHeader.Description = "Nesta seção você lança todas as entradas, saidas, perdas e transferências dos me" +
                "dicamentos e insumos da farmácia ou drogaria.";
            this.hdHeader.Image = ((System.Drawing.Image)(resources.GetObject("hdHeader.Image")));
            this.hdHeader.Size = new System.Drawing.Size(604, 73);
            this.hdHeader.Title = "Movimentações de Medicamentos";
            // 
            // mhcFilter
            // 
            this.mhcFilter.Size = new System.Drawing.Size(604, 21);
            // 
            // mhcInsert
            // 
            this.mhcInsert.Size = new System.Drawing.Size(604, 20);
            // 
            // mhcEdit
            // 
            this.mhcEdit.Size = new System.Drawing.Size(604, 20);
            // 
            // pnlInputsArea
            // 
            this.pnlInputsArea.Controls.Add(this.panel1);
            this.pnlInputsArea.Size = new System.Drawing.Size(604, 73);
            this.pnlInputsArea.Controls.SetChildIndex(this.hdHeader, 0);
            this.pnlInputsArea.Controls.SetChildIndex(this.panel1, 0);
            // 
            // dlvTable
            // 
            this.dlvTable.Size = new System.Drawing.Size(604, 226);
            // 
            // panel2
            // 
            this.panel2.Size = new System.Drawing.Size(604, 26);
            // 
            // pnlUserArea
            // 
            this.pnlUserArea.Size = new System.Drawing.Size(604, 386);
            // 
            // imageListIcon
            // 
            this.imageListIcon.Images.AddStrip((System.Drawing.Image)(resources.GetObject("imageListIcon.ImageStream")));
            this.imageListIcon.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListIcon.Images.SetKeyName(0, "movimentation-16-yellow.png");
            this.imageListIcon.Images.SetKeyName(1, "movimentation-16-green.png");
            this.imageListIcon.Images.SetKeyName(2, "movimentation-16-red.png");
            this.imageListIcon.Images.SetKeyName(3, "movimentation-16-yellow.png");
            this.imageListIcon.Images.SetKeyName(4, "movimentation-16-blue.png");
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lbLost);
            this.panel1.Controls.Add(this.lbTransfer);
            this.panel1.Controls.Add(this.lbSell);
            this.panel1.Controls.Add(this.lbPurchase);
            this.panel1.Controls.Add(this.pictureBox4);
            this.panel1.Controls.Add(this.pictureBox3);
            this.panel1.Controls.Add(this.pictureBox2);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Location = new System.Drawing.Point(486, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(115, 73);
            this.panel1.TabIndex = 2;
            // 
            // lbLost
            // 
            this.lbLost.AutoSize = true;
            this.lbLost.Location = new System.Drawing.Point(25, 57);
            this.lbLost.Name = "lbLost";
            this.lbLost.Size = new System.Drawing.Size(40, 13);
            this.lbLost.TabIndex = 7;
            this.lbLost.Text = "Perdas";
            this.lbLost.Click += new System.EventHandler(this.lbLost_Click);
            // 
            // lbTransfer
            // 
            this.lbTransfer.AutoSize = true;
            this.lbTransfer.Location = new System.Drawing.Point(25, 38);
            this.lbTransfer.Name = "lbTransfer";
            this.lbTransfer.Size = new System.Drawing.Size(78, 13);
            this.lbTransfer.TabIndex = 6;
            this.lbTransfer.Text = "Transferências";
            this.lbTransfer.Click += new System.EventHandler(this.lbTransfer_Click);
            // 
            // lbSell
            // 
            this.lbSell.AutoSize = true;
            this.lbSell.Location = new System.Drawing.Point(25, 21);
            this.lbSell.Name = "lbSell";
            this.lbSell.Size = new System.Drawing.Size(38, 13);
            this.lbSell.TabIndex = 5;
            this.lbSell.Text = "Saídas";
            this.lbSell.Click += new System.EventHandler(this.lbSell_Click);
            // 
            // lbPurchase
            // 
            this.lbPurchase.AutoSize = true;
            this.lbPurchase.Location = new System.Drawing.Point(25, 3);
            this.lbPurchase.Name = "lbPurchase";
            this.lbPurchase.Size = new System.Drawing.Size(50, 13);
            this.lbPurchase.TabIndex = 4;
            this.lbPurchase.Text = "Entradas";
            this.lbPurchase.Click += new System.EventHandler(this.lbPurchase_Click);
            // 
            // pictureBox4
            // 
            this.pictureBox4.Image = global::WinApp.Properties.Resources.movimentation_16_red;
            this.pictureBox4.Location = new System.Drawing.Point(3, 20);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(16, 16);
            this.pictureBox4.TabIndex = 3;
            this.pictureBox4.TabStop = false;
            this.pictureBox4.Click += new System.EventHandler(this.lbSell_Click);
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = global::WinApp.Properties.Resources.movimentation_16_yellow;
            this.pictureBox3.Location = new System.Drawing.Point(3, 37);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(16, 16);
            this.pictureBox3.TabIndex = 2;
            this.pictureBox3.TabStop = false;
            this.pictureBox3.Click += new System.EventHandler(this.lbTransfer_Click);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::WinApp.Properties.Resources.movimentation_16_green;
            this.pictureBox2.Location = new System.Drawing.Point(3, 3);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(16, 16);
            this.pictureBox2.TabIndex = 1;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Click += new System.EventHandler(this.lbPurchase_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::WinApp.Properties.Resources.movimentation_16_blue;
            this.pictureBox1.Location = new System.Drawing.Point(3, 54);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.lbLost_Click);
            // 
            // MovimentationSectionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "MovimentationSectionControl";
            this.Size = new System.Drawing.Size(604, 428);
            this.pnlInputsArea.ResumeLayout(false);
            this.pnlUserArea.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Filters.MovimentationFilterControl mobjFilter = new Filters.MovimentationFilterControl();
        private Inputs.PurchaseMedicineInputControl mobjPurchaseMedicineEditControl = new Inputs.PurchaseMedicineInputControl();
        private Inputs.LostMedicineInputControl mobjLostMedicineEditControl = new Inputs.LostMedicineInputControl();
        private Inputs.SellMedicineInputControl mobjSellEditControl = new Inputs.SellMedicineInputControl();
        private Inputs.TransferMedicineInputControl mobjTransferEditControl = new Inputs.TransferMedicineInputControl();

        private System.Windows.Forms.ImageList imageListIcon;
        private System.Collections.Generic.Dictionary<long, System.Drawing.Color>
            mobjMessageColorMap = new System.Collections.Generic.Dictionary<long, System.Drawing.Color>();
        private System.DateTime
            mdtInventoryDate = System.DateTime.MinValue;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label lbLost;
        private System.Windows.Forms.Label lbTransfer;
        private System.Windows.Forms.Label lbSell;
        private System.Windows.Forms.Label lbPurchase;
        private System.Windows.Forms.PictureBox pictureBox1;
        

    }
}
