using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;

using System.Windows.Forms;
using TalnoZa.ListView;


using WinApp.Sections.Reports;

namespace WinApp.Sections.SubSections
{
    /// <summary>
    /// Responsável pela exibição de tabelas filhas de tabelas de produtos.
    /// </summary>
    public class SubTableControl : UserControl
    {
        #region ... Construtores ...
        /// <summary>
        /// Construtor de classe.
        /// </summary>
        public SubTableControl()
        {
            InitializeComponent();
        }
        #endregion

        #region ... Propriedades ...
        /// <summary>
        /// Determina se o botão Inserir está visível
        /// </summary>
        public bool IsInsertVisible
        {
            get { return btInsert.Visible; }
            set { btInsert.Visible = value; }
        }

        /// <summary>
        /// Determina se o botão alterar está visível
        /// </summary>
        public bool IsChangeVisible
        {
            get { return btChange.Visible; }
            set { btChange.Visible = value; }
        }

        /// <summary>
        /// Determina se o botão Remover está visível
        /// </summary>
        public bool IsRemoveVisible
        {
            get { return btRemove.Visible; }
            set { btRemove.Visible = value; }
        }

        /// <summary>
        /// Determina o estado de visiblidade de todos os controles relativos ao filtro.
        /// </summary>
        public bool IsFilterVisible
        {
            get { return btFilter.Visible; }
            set
            {
                // All four filter items change together, but the getter reads only btFilter.
                toolStripSeparator1.Visible = value;
                toolStripLabel1.Visible = value;
                txtFilter.Visible = value;
                btFilter.Visible = value;
            }
        }

        /// <summary>
        /// Determina a visibilide do botão de imprimr registros
        /// </summary>
        public bool IsPrintVisible
        {
            get { return btPrint.Visible; }
            set { btPrint.Visible = value; }
        }

        /// <summary>
        /// Representa a janela pai dessa sub tabela.
        /// </summary>
        public TableSectionControl SectionOnwer
        {
            get { return mobjTableSectionOnwer; }
            set { mobjTableSectionOnwer = value; }
        }

        /// <summary>
        /// Getter/Setter do row atualmente visualizado.
        /// </summary>
        public DataRow Row
        {
            get { return mobjRow; }
            set
            {
                // Assigning the row that is already set does nothing, so nothing reloads. A new
                // row reloads the list, and null clears it.
                if (mobjRow != value)
                {
                    mobjRow = value;
                    // The designer starts the control disabled. It is usable only while a non-null
                    // row is set.
                    Enabled = (mobjRow != null);

                    if (Enabled)
                    {
                        RefreshTable();
                    }
                    else
                    {
                        dlvTable.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Identificador do produto usado na impressão do histórico.
        /// </summary>
        public long lngProductID
        {
            get { return lngProductId; }
            set { lngProductId = value; }
        }

        /// <summary>
        /// Nome do produto usado na impressão do histórico.
        /// </summary>
        public string strProductName
        {
            get { return mstrProductName; }
            set { mstrProductName = value; }
        }
        #endregion

        #region ... Métodos ...
        /// <summary>
        /// Forçar a atualização do conteúdo da tabela.
        /// </summary>
        protected void RefreshTable()
        {
            String filter = String.Empty;

            // The typed text is used only while the filter button is checked. Otherwise derived
            // classes get an empty string and load everything.
            if (btFilter.Checked)
            {
                filter = txtFilter.Text;
            }

            // The list is emptied before the request, so the derived class fills it from scratch
            // through FillTable.
            dlvTable.Clear();
            OnRefreshTableRequest(filter, mobjRow);
        }

        /// <summary>
        /// Called by derived classes to add a new column
        /// </summary>
        protected void AddColumn(String field, String columnName, String format, int width)
        {
            // A null format picks the overload that takes no format.
            if (format != null)
            {
                dlvTable.AddColumnField(field, columnName, format, width);
            }
            else
            {
                dlvTable.AddColumnField(field, columnName, width);
            }
        }

        /// <summary>
        /// Called by derived classes to fill the DataSource information
        /// </summary>
        protected void FillTable(DataSet dataSource)
        {
            dlvTable.DataSource = dataSource;
        }

        /// <summary>
        /// Called by derived classes to define the field that represents icon.
        /// </summary>
        protected void SetImageIconField(string strIconField, ImageList ilsImages)
        {
            dlvTable.IconField = strIconField;
            dlvTable.SmallImageList = ilsImages;
        }

        /// <summary>
        /// Called when the change table needs to be refreshed.
        /// </summary>
        protected virtual void OnRefreshTableRequest(String filter, DataRow row)
        {
            // Derived classes must override this. RefreshTable calls it whenever a non-null row is
            // set or the filter changes.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Called when a record is needed to be inserted.
        /// </summary>
        protected virtual void OnInsertRecord()
        {
            // Must be overridden wherever the Insert button stays visible, since clicking it lands
            // here.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Called when a record is needed to be changed.
        /// </summary>
        protected virtual void OnChangeRecord(DataRow row)
        {
            // do nothing
        }

        /// <summary>
        /// Called when a record needed to be removed.
        /// </summary>
        protected virtual DataRow[] OnRemoveRecord(DataRow[] rows)
        {
            // Must return the rows actually removed, and never null. Only list items whose Tag is
            // one of these same instances are taken out, so an empty array leaves the list
            // unchanged.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Called by DataListView to fill item it generates
        /// </summary>
        protected virtual void OnItemFill(ListViewItem item, DataRow row)
        {
            // do nothing in native class
        }
        #endregion

        #region ... Eventos ...
        /// <summary>
        /// Called by underlying DataListView to fill its items.
        /// </summary>
        private void dlvTable_ItemFill(object sender, DataListViewArgs e)
        {
            OnItemFill(e.Item, e.Row);
        }

        /// <summary>
        /// Called when the user requests to insert a new record.
        /// </summary>
        private void btInsert_Click(object sender, EventArgs e)
        {
            OnInsertRecord();
        }

        /// <summary>
        /// Called when the user requests to remove one or more records.
        /// </summary>
        private void btRemove_Click(object sender, EventArgs e)
        {
            List<DataRow> lstRows = new List<DataRow>();

            foreach (ListViewItem item in dlvTable.SelectedItems)
            {
                // This relies on each item's Tag holding its DataRow. Any other Tag makes the cast
                // throw.
                lstRows.Add((DataRow)item.Tag);
            }

            // With nothing selected, OnRemoveRecord is never called.
            if (lstRows.Count > 0)
            {
                try
                {
                    // Paired with EndUpdate in the finally block, so redrawing resumes even when
                    // the override throws.
                    dlvTable.BeginUpdate();
                    DataRow[] rowsResult = OnRemoveRecord(lstRows.ToArray());

                    foreach (ListViewItem item in dlvTable.SelectedItems)
                    {
                        foreach (DataRow rowResult in rowsResult)
                        {
                            // Rows are compared by reference, not by content.
                            if (rowResult == item.Tag)
                            {
                                item.Remove();
                                break;
                            }
                        }
                    }
                }
                finally { dlvTable.EndUpdate(); }
            }
        }

        /// <summary>
        /// Checando o filtro da tabela.
        /// </summary>
        private void btFilter_CheckedChanged(object sender, EventArgs e)
        {
            // se estivermos habiliatndo um filtro, é obrigado a ter algo para checar
            if (txtFilter.Text.Trim().Length == 0 && btFilter.Checked)
            {
                // Unchecking raises CheckedChanged again. That nested call passes this guard and
                // refreshes without a filter.
                btFilter.Checked = false;
                return;
            }

            // forçando a tabela a carregar novamente e realizar o filtro
            RefreshTable();
        }

        private void dlvTable_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                // realiza como se tivesse sido apertado o botão remover
                btRemove_Click(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when a request to alter the current register was made.
        /// </summary>
        private void btChange_Click(object sender, EventArgs e)
        {
            // Exactly one item must be selected. Zero or several selected items do nothing.
            if (dlvTable.SelectedItems.Count == 1)
            {
                ListViewItem item = dlvTable.SelectedItems[0];
                DataRow row = (DataRow)item.Tag;
                OnChangeRecord(row);
                // The item is redrawn from the same row after the override edits it in place.
                dlvTable.UpdateRow(row, row);
            }
        }

        private void btPrint_Click(object sender, EventArgs e)
        {
            // The dialog receives whatever id and name were set, which default to 0 and null.
            using (DlgHistoricReport report = new DlgHistoricReport(lngProductId, strProductName))
            {
                report.ShowDialog();
            }
        }

        private void dlvTable_ItemActivate(object sender, EventArgs e)
        {
            // This checks Enabled, not Visible, so a hidden Change button still handles
            // activation.
            if (btChange.Enabled)
            {
                btChange_Click(btChange, EventArgs.Empty);
            }
        }

        /// <summary>
		/// Ao precionar enter no filtro, executa a ação de busca.
		/// </summary>
		private void txtFilter_KeyDown(object sender, KeyEventArgs e)
		{
            if(e.KeyCode == Keys.Return)
            {
                // Non-blank text turns the filter on, and blank text turns it off, so the refresh
                // below runs unfiltered.
                btFilter.Checked = txtFilter.Text.Trim().Length > 0;
                RefreshTable();
                // Stops the Enter key from being processed further once the search has run.
                e.SuppressKeyPress = true;
            }
		}

        #endregion

        #region »»» Campos Privados
        private IContainer components;
        private DataRow mobjRow;
        private TableSectionControl mobjTableSectionOnwer;
        private ToolStrip tsSubTable;
        private ToolStripLabel toolStripLabel1;
        private ToolStripTextBox txtFilter;
        private ToolStripButton btFilter;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton btInsert;
        private ToolStripButton btRemove;
        private TalnoZa.ListView.DataListView dlvTable;
        private ToolStripButton btChange;
        private ToolStripButton btPrint;
        private long lngProductId;
        private string mstrProductName;
        #endregion

        #region Código da Infra-estrutura do Windows Forms Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SubTableControl));
            this.tsSubTable = new System.Windows.Forms.ToolStrip();
            this.btPrint = new System.Windows.Forms.ToolStripButton();
            this.btInsert = new System.Windows.Forms.ToolStripButton();
            this.btChange = new System.Windows.Forms.ToolStripButton();
            this.btRemove = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.txtFilter = new System.Windows.Forms.ToolStripTextBox();
            this.btFilter = new System.Windows.Forms.ToolStripButton();
            this.dlvTable = new TalnoZa.ListView.DataListView();
            this.tsSubTable.SuspendLayout();
            this.SuspendLayout();
            // 
            // tsSubTable
            // 
            this.tsSubTable.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btPrint,
            this.btInsert,
            this.btChange,
            this.btRemove,
            this.toolStripSeparator1,
            this.toolStripLabel1,
            this.txtFilter,
            this.btFilter});
            this.tsSubTable.Location = new System.Drawing.Point(0, 0);
            this.tsSubTable.Name = "tsSubTable";
            this.tsSubTable.Padding = new System.Windows.Forms.Padding(0, 7, 0, 0);
            this.tsSubTable.Size = new System.Drawing.Size(602, 30);
            this.tsSubTable.TabIndex = 0;
            // 
            // btPrint
            // 
            this.btPrint.Image = global::WinApp.Properties.Resources.print_16;
            this.btPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btPrint.Name = "btPrint";
            this.btPrint.Size = new System.Drawing.Size(124, 20);
            this.btPrint.Text = "Imprimir Histórico";
            this.btPrint.Visible = false;
            this.btPrint.Click += new System.EventHandler(this.btPrint_Click);
            // 
            // btInsert
            // 
            this.btInsert.Image = ((System.Drawing.Image)(resources.GetObject("btInsert.Image")));
            this.btInsert.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btInsert.Name = "btInsert";
            this.btInsert.Size = new System.Drawing.Size(59, 20);
            this.btInsert.Text = "&Inserir";
            this.btInsert.Click += new System.EventHandler(this.btInsert_Click);
            // 
            // btChange
            // 
            this.btChange.Image = ((System.Drawing.Image)(resources.GetObject("btChange.Image")));
            this.btChange.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btChange.Name = "btChange";
            this.btChange.Size = new System.Drawing.Size(62, 20);
            this.btChange.Text = "&Alterar";
            this.btChange.Click += new System.EventHandler(this.btChange_Click);
            // 
            // btRemove
            // 
            this.btRemove.Image = ((System.Drawing.Image)(resources.GetObject("btRemove.Image")));
            this.btRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btRemove.Name = "btRemove";
            this.btRemove.Size = new System.Drawing.Size(74, 20);
            this.btRemove.Text = "&Remover";
            this.btRemove.Click += new System.EventHandler(this.btRemove_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 23);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(34, 20);
            this.toolStripLabel1.Text = "Filtro";
            // 
            // txtFilter
            // 
            this.txtFilter.Name = "txtFilter";
            this.txtFilter.Size = new System.Drawing.Size(200, 23);
            this.txtFilter.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFilter_KeyDown);
            // 
            // btFilter
            // 
            this.btFilter.CheckOnClick = true;
            this.btFilter.Image = ((System.Drawing.Image)(resources.GetObject("btFilter.Image")));
            this.btFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btFilter.Name = "btFilter";
            this.btFilter.Size = new System.Drawing.Size(72, 20);
            this.btFilter.Text = "&Procurar";
            this.btFilter.ToolTipText = "Ativa/desativa filtro de regisros";
            this.btFilter.CheckedChanged += new System.EventHandler(this.btFilter_CheckedChanged);
            // 
            // dlvTable
            // 
            this.dlvTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dlvTable.FullRowSelect = true;
            this.dlvTable.Location = new System.Drawing.Point(0, 30);
            this.dlvTable.Name = "dlvTable";
            this.dlvTable.Size = new System.Drawing.Size(602, 168);
            this.dlvTable.TabIndex = 1;
            this.dlvTable.UseCompatibleStateImageBehavior = false;
            this.dlvTable.View = System.Windows.Forms.View.Details;
            this.dlvTable.ItemActivate += new System.EventHandler(this.dlvTable_ItemActivate);
            this.dlvTable.ItemFill += new TalnoZa.ListView.DataListViewHandler(this.dlvTable_ItemFill);
            this.dlvTable.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dlvTable_KeyDown);
            // 
            // SubTableControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dlvTable);
            this.Controls.Add(this.tsSubTable);
            this.Enabled = false;
            this.Name = "SubTableControl";
            this.Size = new System.Drawing.Size(602, 198);
            this.tsSubTable.ResumeLayout(false);
            this.tsSubTable.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
