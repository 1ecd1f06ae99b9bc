namespace WinApp
{
    partial class FrmMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            this.splitSections = new System.Windows.Forms.SplitContainer();
            this.lsiSections = new TalnoZa.ListSectionItemsControl();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.menuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.editarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuData = new System.Windows.Forms.ToolStripMenuItem();
            this.atualizaçõesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBackupConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuProxyConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuReopenInventory = new System.Windows.Forms.ToolStripMenuItem();
            this.menuPreValidation = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuSystemMessages = new System.Windows.Forms.ToolStripMenuItem();
            this.itemSoftwareUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.sendDatabaseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.remoteAccessToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.retirarBoletoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRegister = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuSite = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.statusBar = new System.Windows.Forms.StatusStrip();
            this.lblInvConfirmDate = new System.Windows.Forms.ToolStripStatusLabel();
            this.tmrShowShortcuts = new System.Windows.Forms.Timer(this.components);
            this.customerBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.splitSections.Panel1.SuspendLayout();
            this.splitSections.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.statusBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.customerBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // splitSections
            // 
            this.splitSections.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitSections.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitSections.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitSections.ForeColor = System.Drawing.SystemColors.ControlText;
            this.splitSections.Location = new System.Drawing.Point(0, 24);
            this.splitSections.Name = "splitSections";
            // 
            // splitSections.Panel1
            // 
            this.splitSections.Panel1.BackColor = System.Drawing.Color.White;
            this.splitSections.Panel1.Controls.Add(this.lsiSections);
            // 
            // splitSections.Panel2
            // 
            this.splitSections.Panel2.BackColor = System.Drawing.Color.White;
            this.splitSections.Size = new System.Drawing.Size(658, 368);
            this.splitSections.SplitterDistance = 151;
            this.splitSections.TabIndex = 0;
            // 
            // lsiSections
            // 
            this.lsiSections.BackColor = System.Drawing.Color.White;
            this.lsiSections.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lsiSections.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lsiSections.Location = new System.Drawing.Point(0, 0);
            this.lsiSections.Name = "lsiSections";
            this.lsiSections.SelectedIndex = -1;
            this.lsiSections.Size = new System.Drawing.Size(147, 364);
            this.lsiSections.TabIndex = 0;
            this.lsiSections.SelectedIndexChanged += new System.EventHandler(this.lsiSections_SelectedIndexChanged);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFile,
            this.editarToolStripMenuItem,
            this.mnuData,
            this.atualizaçõesToolStripMenuItem,
            this.menuHelp});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(658, 24);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // menuFile
            // 
            this.menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuExit});
            this.menuFile.Name = "menuFile";
            this.menuFile.Size = new System.Drawing.Size(61, 20);
            this.menuFile.Text = "&Arquivo";
            // 
            // menuExit
            // 
            this.menuExit.Name = "menuExit";
            this.menuExit.Size = new System.Drawing.Size(152, 22);
            this.menuExit.Text = "Sai&r";
            this.menuExit.Click += new System.EventHandler(this.sairToolStripMenuItem_Click);
            // 
            // editarToolStripMenuItem
            // 
            this.editarToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuOptions});
            this.editarToolStripMenuItem.Name = "editarToolStripMenuItem";
            this.editarToolStripMenuItem.Size = new System.Drawing.Size(110, 20);
            this.editarToolStripMenuItem.Text = "&Dados do SNGPC";
            // 
            // menuOptions
            // 
            this.menuOptions.Name = "menuOptions";
            this.menuOptions.Size = new System.Drawing.Size(173, 22);
            this.menuOptions.Text = "&Dados Cadastrais...";
            this.menuOptions.Click += new System.EventHandler(this.menuOptions_Click);
            // 
            // mnuData
            // 
            this.mnuData.Name = "mnuData";
            this.mnuData.Size = new System.Drawing.Size(71, 20);
            this.mnuData.Text = "Cadastros";
            // 
            // atualizaçõesToolStripMenuItem
            // 
            this.atualizaçõesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuBackupConfig,
            this.mnuProxyConfig,
            this.toolStripMenuItem5,
            this.mnuReopenInventory,
            this.menuPreValidation,
            this.toolStripMenuItem4,
            this.mnuSystemMessages,
            this.itemSoftwareUpdate,
            this.toolStripMenuItem3,
            this.sendDatabaseToolStripMenuItem,
            this.remoteAccessToolStripMenuItem});
            this.atualizaçõesToolStripMenuItem.Name = "atualizaçõesToolStripMenuItem";
            this.atualizaçõesToolStripMenuItem.Size = new System.Drawing.Size(86, 20);
            this.atualizaçõesToolStripMenuItem.Text = "Manutenção";
            // 
            // mnuBackupConfig
            // 
            this.mnuBackupConfig.Name = "mnuBackupConfig";
            this.mnuBackupConfig.Size = new System.Drawing.Size(289, 22);
            this.mnuBackupConfig.Text = "&Configurações de Backup...";
            this.mnuBackupConfig.Click += new System.EventHandler(this.mnuBackupConfig_Click);
            // 
            // mnuProxyConfig
            // 
            this.mnuProxyConfig.Name = "mnuProxyConfig";
            this.mnuProxyConfig.Size = new System.Drawing.Size(289, 22);
            this.mnuProxyConfig.Text = "Configurações de &Proxy...";
            this.mnuProxyConfig.Click += new System.EventHandler(this.mnuProxyConfig_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(286, 6);
            // 
            // mnuReopenInventory
            // 
            this.mnuReopenInventory.Name = "mnuReopenInventory";
            this.mnuReopenInventory.Size = new System.Drawing.Size(289, 22);
            this.mnuReopenInventory.Text = "&Reabrir Inventário Inicial...";
            this.mnuReopenInventory.Click += new System.EventHandler(this.mnuReopenInventory_Click);
            // 
            // menuPreValidation
            // 
            this.menuPreValidation.Name = "menuPreValidation";
            this.menuPreValidation.Size = new System.Drawing.Size(289, 22);
            this.menuPreValidation.Text = "Efetuar Diagnóstico com Pré-Validação...";
            this.menuPreValidation.Click += new System.EventHandler(this.menuPreValidation_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(286, 6);
            // 
            // mnuSystemMessages
            // 
            this.mnuSystemMessages.Name = "mnuSystemMessages";
            this.mnuSystemMessages.Size = new System.Drawing.Size(289, 22);
            this.mnuSystemMessages.Text = "&Mensagens de Sistema";
            this.mnuSystemMessages.Click += new System.EventHandler(this.mnuSystemMessages_Click);
            // 
            // itemSoftwareUpdate
            // 
            this.itemSoftwareUpdate.Name = "itemSoftwareUpdate";
            this.itemSoftwareUpdate.Size = new System.Drawing.Size(289, 22);
            this.itemSoftwareUpdate.Text = "&Verificar Atualizações";
            this.itemSoftwareUpdate.Click += new System.EventHandler(this.itemUpdateVerification_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(286, 6);
            // 
            // sendDatabaseToolStripMenuItem
            // 
            this.sendDatabaseToolStripMenuItem.Name = "sendDatabaseToolStripMenuItem";
            this.sendDatabaseToolStripMenuItem.Size = new System.Drawing.Size(289, 22);
            this.sendDatabaseToolStripMenuItem.Text = "Enviar  Problema de Uso...";
            this.sendDatabaseToolStripMenuItem.Click += new System.EventHandler(this.sendDatabaseToolStripMenuItem_Click);
            // 
            // remoteAccessToolStripMenuItem
            // 
            this.remoteAccessToolStripMenuItem.Name = "remoteAccessToolStripMenuItem";
            this.remoteAccessToolStripMenuItem.Size = new System.Drawing.Size(289, 22);
            this.remoteAccessToolStripMenuItem.Text = "Acesso Remoto...";
            this.remoteAccessToolStripMenuItem.Click += new System.EventHandler(this.remoteAccessToolStripMenuItem_Click);
            // 
            // menuHelp
            // 
            this.menuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.retirarBoletoToolStripMenuItem,
            this.menuRegister,
            this.toolStripMenuItem6,
            this.mnuSite,
            this.toolStripMenuItem2,
            this.menuAbout});
            this.menuHelp.Name = "menuHelp";
            this.menuHelp.Size = new System.Drawing.Size(50, 20);
            this.menuHelp.Text = "A&juda";
            // 
            // retirarBoletoToolStripMenuItem
            // 
            this.retirarBoletoToolStripMenuItem.Name = "retirarBoletoToolStripMenuItem";
            this.retirarBoletoToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.retirarBoletoToolStripMenuItem.Text = "Adquirir Licença";
            this.retirarBoletoToolStripMenuItem.Click += new System.EventHandler(this.retirarBoletoToolStripMenuItem_Click);
            // 
            // menuRegister
            // 
            this.menuRegister.Name = "menuRegister";
            this.menuRegister.Size = new System.Drawing.Size(178, 22);
            this.menuRegister.Text = "&Registrar...";
            this.menuRegister.Click += new System.EventHandler(this.registrarToolStripMenuItem_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(175, 6);
            // 
            // mnuSite
            // 
            this.mnuSite.Name = "mnuSite";
            this.mnuSite.Size = new System.Drawing.Size(178, 22);
            this.mnuSite.Text = "Acesse o Nosso Site";
            this.mnuSite.Click += new System.EventHandler(this.mnuSite_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(175, 6);
            // 
            // menuAbout
            // 
            this.menuAbout.Name = "menuAbout";
            this.menuAbout.Size = new System.Drawing.Size(178, 22);
            this.menuAbout.Text = "&Sobre";
            this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
            // 
            // statusBar
            // 
            this.statusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblInvConfirmDate});
            this.statusBar.Location = new System.Drawing.Point(0, 392);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(658, 22);
            this.statusBar.TabIndex = 2;
            this.statusBar.Text = "statusStrip1";
            // 
            // lblInvConfirmDate
            // 
            this.lblInvConfirmDate.Name = "lblInvConfirmDate";
            this.lblInvConfirmDate.Size = new System.Drawing.Size(643, 17);
            this.lblInvConfirmDate.Spring = true;
            this.lblInvConfirmDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tmrShowShortcuts
            // 
            this.tmrShowShortcuts.Interval = 300;
            this.tmrShowShortcuts.Tick += new System.EventHandler(this.tmrShowShortcuts_Tick);
            // 
            // customerBindingSource
            // 
            this.customerBindingSource.DataSource = typeof(Caldazo.Psicotropicos.Lib.DataObjects.Customer);
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(658, 414);
            this.Controls.Add(this.splitSections);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.statusBar);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "FrmMain";
            this.Text = "Caldazo - Psicotrópicos";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FrmMain_KeyUp);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmMain_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmMain_KeyDown);
            this.splitSections.Panel1.ResumeLayout(false);
            this.splitSections.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusBar.ResumeLayout(false);
            this.statusBar.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.customerBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitSections;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem menuFile;
        private System.Windows.Forms.ToolStripMenuItem menuExit;
        private System.Windows.Forms.StatusStrip statusBar;
        private TalnoZa.ListSectionItemsControl lsiSections;
        private System.Windows.Forms.BindingSource customerBindingSource;
        private System.Windows.Forms.Timer tmrShowShortcuts;
        private System.Windows.Forms.ToolStripMenuItem menuHelp;
        private System.Windows.Forms.ToolStripMenuItem menuAbout;
        private System.Windows.Forms.ToolStripMenuItem menuRegister;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem editarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuOptions;
        private System.Windows.Forms.ToolStripMenuItem atualizaçõesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem itemSoftwareUpdate;
        private System.Windows.Forms.ToolStripMenuItem sendDatabaseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuData;
        private System.Windows.Forms.ToolStripMenuItem mnuBackupConfig;
        private System.Windows.Forms.ToolStripMenuItem mnuSystemMessages;
        private System.Windows.Forms.ToolStripMenuItem retirarBoletoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuProxyConfig;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem remoteAccessToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem mnuReopenInventory;
        private System.Windows.Forms.ToolStripStatusLabel lblInvConfirmDate;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem mnuSite;
        private System.Windows.Forms.ToolStripMenuItem menuPreValidation;

    }
}
