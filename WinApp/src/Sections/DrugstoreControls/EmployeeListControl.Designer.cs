using TalnoZa;
using TalnoZa.Data.TextBox;
using TalnoZa.ListView;
namespace WinApp.Sections.DrugstoreControls
{
    partial class EmployeeListControl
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

        #region Código gerado pelo Designer de Componentes

        /// <summary> 
        /// Método necessário para suporte ao Designer - não modifique 
        /// o conteúdo deste método com o editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmployeeListControl));
            this.pnlToolBox = new System.Windows.Forms.Panel();
            this.htbEmployee = new DataHyperTextBox();
            this.btInsert = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btRemove = new System.Windows.Forms.ToolStripButton();
            this.dlvEmployee = new DataListView();
            this.pnlToolBox.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlToolBox
            // 
            this.pnlToolBox.Controls.Add(this.htbEmployee);
            this.pnlToolBox.Controls.Add(this.btInsert);
            this.pnlToolBox.Controls.Add(this.label1);
            this.pnlToolBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlToolBox.Location = new System.Drawing.Point(0, 0);
            this.pnlToolBox.Name = "pnlToolBox";
            this.pnlToolBox.Size = new System.Drawing.Size(646, 38);
            this.pnlToolBox.TabIndex = 0;
            // 
            // htbEmployee
            // 
            this.htbEmployee.Blocked = true;
            this.htbEmployee.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
            this.htbEmployee.DataFieldText = "NAME";
            this.htbEmployee.DataFieldValue = "ID";
            this.htbEmployee.DataTable = "EMPLOYEE";
            this.htbEmployee.IsDropDown = true;
            this.htbEmployee.Limit = 20;
            this.htbEmployee.Location = new System.Drawing.Point(95, 11);
            this.htbEmployee.Name = "htbEmployee";
            this.htbEmployee.SelectedItem = null;
            this.htbEmployee.ShowPopDown = true;
            this.htbEmployee.Size = new System.Drawing.Size(341, 20);
            this.htbEmployee.TabIndex = 3;
            // 
            // btInsert
            // 
            this.btInsert.Location = new System.Drawing.Point(442, 10);
            this.btInsert.Name = "btInsert";
            this.btInsert.Size = new System.Drawing.Size(75, 23);
            this.btInsert.TabIndex = 2;
            this.btInsert.Text = "&Inserir";
            this.btInsert.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btInsert.UseVisualStyleBackColor = true;
            this.btInsert.Click += new System.EventHandler(this.btInsert_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(22, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Farmacêutico";
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btRemove});
            this.toolStrip1.Location = new System.Drawing.Point(0, 38);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(646, 25);
            this.toolStrip1.TabIndex = 2;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // btRemove
            // 
            this.btRemove.Enabled = false;
            this.btRemove.Image = ((System.Drawing.Image)(resources.GetObject("btRemove.Image")));
            this.btRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btRemove.Name = "btRemove";
            this.btRemove.Size = new System.Drawing.Size(70, 22);
            this.btRemove.Text = "&Remover";
            this.btRemove.Click += new System.EventHandler(this.btRemove_Click);
            // 
            // dlvEmployee
            // 
            this.dlvEmployee.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dlvEmployee.FullRowSelect = true;
            this.dlvEmployee.Location = new System.Drawing.Point(0, 63);
            this.dlvEmployee.Name = "dlvEmployee";
            this.dlvEmployee.Size = new System.Drawing.Size(646, 157);
            this.dlvEmployee.TabIndex = 1;
            this.dlvEmployee.UseCompatibleStateImageBehavior = false;
            this.dlvEmployee.View = System.Windows.Forms.View.Details;
            this.dlvEmployee.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dlvEmployee_KeyDown);
            this.dlvEmployee.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.dlvEmployee_ItemSelectionChanged);
            // 
            // EmployeeListControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dlvEmployee);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.pnlToolBox);
            this.Enabled = false;
            this.Name = "EmployeeListControl";
            this.Size = new System.Drawing.Size(646, 220);
            this.pnlToolBox.ResumeLayout(false);
            this.pnlToolBox.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel pnlToolBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btRemove;
        private System.Windows.Forms.Button btInsert;
        private DataListView dlvEmployee;
        private DataHyperTextBox htbEmployee;
    }
}
