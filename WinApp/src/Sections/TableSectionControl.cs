using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using TalnoZa;

using TalnoZa.ListView;
using TalnoZa.Shortcuts;
using TalnoZa.Messages;
using TalnoZa.ToolTips;
using TalnoZa.Navigation.Pages;

using WinApp.Sections.Inputs;
using WinApp.Sections.Filters;

namespace WinApp.Sections
{
	/// <summary>
	/// Section that shows a paged table of DataRows with fold-out insert, edit and filter panels, a
	/// remove button and keyboard shortcuts. Subclasses supply the data through the
	/// OnTableUpdateRequest, GetPagesCount and OnRowRemoved overrides.
	/// </summary>
	public class TableSectionControl : SectionControl,
		IShortcutControl
    {
        /// <summary>
        /// Page size used both for the page count and for the row offset requested from the
        /// subclass.
        /// </summary>
        private const int ROWS_PER_PAGE = 100;

        #region Attributes

        private System.Collections.Generic.List<InputControl> mobjInputList;
		private System.ComponentModel.IContainer components;
        private Panel panel1;
        private ToolStripButton tlbtRemove;
        protected HeaderControl hdHeader;
        protected MotionHiddenContainer mhcFilter;
        protected MotionHiddenContainer mhcInsert;
        protected MotionHiddenContainer mhcEdit;
        protected Panel pnlInputsArea;
        protected DataListView dlvTable;

        private InputContainer mobjInputContainer;
        private EditContainer mobjEditContainer;
        private MotionHiddenExclusiveExpansion mobjMotionExpansionEx;
        protected Panel panel2;
        public ToolStrip tlbToolbar;
        private bool mblnLastFilterState = false;

        /// <summary>
        /// MultipleToolTips Object.
        /// </summary>
        protected MultipleToolTips mobjShortcutTips;

        /// <summary>
        /// Current page.
        /// </summary>
        private int mintCurrentPage = 0;

        /// <summary>
        /// This attribute is used to force a action when the user do not select anything.
        /// </summary>
        private bool hasSelectionChanged = false;
        private LinkPageControl lnkPageControl;

        #endregion

        public TableSectionControl()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			mobjInputList = new List<InputControl>();
			mobjInputContainer = new InputContainer();
			mobjEditContainer = new EditContainer();

            // Both containers report back to this section as their owner.
            mobjEditContainer.SectionOwner = mobjInputContainer.SectionOwner = this;

            mhcInsert.InnerControl = mobjInputContainer;
			mhcEdit.InnerControl = mobjEditContainer;

			// The insert and edit panels belong to one exclusive expansion group, so they are
			// handled as a set rather than opened side by side.
			mobjMotionExpansionEx = new MotionHiddenExclusiveExpansion();

			mobjMotionExpansionEx.Add(mhcInsert);
			mobjMotionExpansionEx.Add(mhcEdit);

			mobjShortcutTips = new MultipleToolTips();
			mobjShortcutTips.Add(mhcInsert, "<CTRL + R>");
			mobjShortcutTips.Add(mhcEdit, "<CTRL + E>");
			mobjShortcutTips.Add(mhcFilter, "<CTRL + F>");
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

		#region Component Designer generated code

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TableSectionControl));
            this.panel1 = new System.Windows.Forms.Panel();
            this.mhcFilter = new TalnoZa.MotionHiddenContainer();
            this.dlvTable = new TalnoZa.ListView.DataListView();
            this.mhcInsert = new TalnoZa.MotionHiddenContainer();
            this.mhcEdit = new TalnoZa.MotionHiddenContainer();
            this.pnlInputsArea = new System.Windows.Forms.Panel();
            this.hdHeader = new WinApp.Sections.HeaderControl();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tlbToolbar = new System.Windows.Forms.ToolStrip();
            this.tlbtRemove = new System.Windows.Forms.ToolStripButton();
            this.lnkPageControl = new TalnoZa.Navigation.Pages.LinkPageControl();
            this.pnlUserArea.SuspendLayout();
            this.pnlInputsArea.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tlbToolbar.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlUserArea
            // 
            this.pnlUserArea.AutoScroll = true;
            this.pnlUserArea.AutoScrollMinSize = new System.Drawing.Size(465, 362);
            this.pnlUserArea.Controls.Add(this.dlvTable);
            this.pnlUserArea.Controls.Add(this.panel2);
            this.pnlUserArea.Controls.Add(this.mhcFilter);
            this.pnlUserArea.Controls.Add(this.mhcEdit);
            this.pnlUserArea.Controls.Add(this.mhcInsert);
            this.pnlUserArea.Controls.Add(this.pnlInputsArea);
            this.pnlUserArea.Size = new System.Drawing.Size(465, 386);
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(166, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(299, 113);
            this.panel1.TabIndex = 0;
            // 
            // mhcFilter
            // 
            this.mhcFilter.Caption = "Consultar...";
            this.mhcFilter.Dock = System.Windows.Forms.DockStyle.Top;
            this.mhcFilter.Expanded = false;
            this.mhcFilter.InnerControl = null;
            this.mhcFilter.Location = new System.Drawing.Point(0, 113);
            this.mhcFilter.Name = "mhcFilter";
            this.mhcFilter.Padding = new System.Windows.Forms.Padding(0, 0, 0, 20);
            this.mhcFilter.Size = new System.Drawing.Size(465, 21);
            this.mhcFilter.TabIndex = 3;
            this.mhcFilter.ExpansionTerminated += new System.EventHandler(this.mhcFilter_ExpansionTerminated);
            this.mhcFilter.ExpandedChanged += new System.EventHandler(this.mhcFilter_ExpandedChanged);
            // 
            // dlvTable
            // 
            this.dlvTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dlvTable.FullRowSelect = true;
            this.dlvTable.HideSelection = false;
            this.dlvTable.Location = new System.Drawing.Point(0, 160);
            this.dlvTable.MultiSelect = false;
            this.dlvTable.Name = "dlvTable";
            this.dlvTable.ShowItemToolTips = true;
            this.dlvTable.Size = new System.Drawing.Size(465, 226);
            this.dlvTable.TabIndex = 4;
            this.dlvTable.UseCompatibleStateImageBehavior = false;
            this.dlvTable.View = System.Windows.Forms.View.Details;
            this.dlvTable.ItemActivate += new System.EventHandler(this.dlvTable_ItemActivate);
            this.dlvTable.SelectedIndexChanged += new System.EventHandler(this.dlvTable_SelectedIndexChanged);
            this.dlvTable.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dlvTable_KeyDown);
            this.dlvTable.ItemFill += new TalnoZa.ListView.DataListViewHandler(this.dlvTable_ItemFill);
            // 
            // mhcInsert
            // 
            this.mhcInsert.Caption = "Cadastrar...";
            this.mhcInsert.Dock = System.Windows.Forms.DockStyle.Top;
            this.mhcInsert.Expanded = false;
            this.mhcInsert.InnerControl = null;
            this.mhcInsert.Location = new System.Drawing.Point(0, 73);
            this.mhcInsert.Name = "mhcInsert";
            this.mhcInsert.Padding = new System.Windows.Forms.Padding(0, 0, 0, 20);
            this.mhcInsert.Size = new System.Drawing.Size(465, 20);
            this.mhcInsert.TabIndex = 5;
            // 
            // mhcEdit
            // 
            this.mhcEdit.Caption = "Alterar...";
            this.mhcEdit.Dock = System.Windows.Forms.DockStyle.Top;
            this.mhcEdit.Expanded = false;
            this.mhcEdit.InnerControl = null;
            this.mhcEdit.Location = new System.Drawing.Point(0, 93);
            this.mhcEdit.Name = "mhcEdit";
            this.mhcEdit.Padding = new System.Windows.Forms.Padding(0, 0, 0, 20);
            this.mhcEdit.Size = new System.Drawing.Size(465, 20);
            this.mhcEdit.TabIndex = 6;
            // 
            // pnlInputsArea
            // 
            this.pnlInputsArea.Controls.Add(this.hdHeader);
            this.pnlInputsArea.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlInputsArea.Location = new System.Drawing.Point(0, 0);
            this.pnlInputsArea.Name = "pnlInputsArea";
            this.pnlInputsArea.Size = new System.Drawing.Size(465, 73);
            this.pnlInputsArea.TabIndex = 2;
            // 
            // hdHeader
            // 
            this.hdHeader.BackColor = System.Drawing.Color.Transparent;
            this.hdHeader.Description = "";
            this.hdHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hdHeader.Image = null;
            this.hdHeader.Location = new System.Drawing.Point(0, 0);
            this.hdHeader.Margin = new System.Windows.Forms.Padding(0);
            this.hdHeader.Name = "hdHeader";
            this.hdHeader.Size = new System.Drawing.Size(465, 73);
            this.hdHeader.TabIndex = 0;
            this.hdHeader.Title = "";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.tlbToolbar);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 134);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(465, 26);
            this.panel2.TabIndex = 7;
            // 
            // tlbToolbar
            // 
            this.tlbToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlbtRemove});
            this.tlbToolbar.Location = new System.Drawing.Point(0, 0);
            this.tlbToolbar.Name = "tlbToolbar";
            this.tlbToolbar.Size = new System.Drawing.Size(465, 25);
            this.tlbToolbar.TabIndex = 0;
            // 
            // tlbtRemove
            // 
            this.tlbtRemove.Enabled = false;
            this.tlbtRemove.Image = ((System.Drawing.Image)(resources.GetObject("tlbtRemove.Image")));
            this.tlbtRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlbtRemove.Name = "tlbtRemove";
            this.tlbtRemove.Size = new System.Drawing.Size(70, 22);
            this.tlbtRemove.Text = "&Remover";
            this.tlbtRemove.Click += new System.EventHandler(this.tlbtRemove_Click);
            // 
            // lnkPageControl
            // 
            this.lnkPageControl.CurrentPage = 0;
            this.lnkPageControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lnkPageControl.Location = new System.Drawing.Point(0, 386);
            this.lnkPageControl.Name = "lnkPageControl";
            this.lnkPageControl.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.lnkPageControl.PagesCount = 15;
            this.lnkPageControl.Size = new System.Drawing.Size(465, 42);
            this.lnkPageControl.TabIndex = 2;
            this.lnkPageControl.CurrentPageChanged += new System.EventHandler(this.lnkPageControl_CurrentPageChanged);
            // 
            // TableSectionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScroll = true;
            this.Controls.Add(this.lnkPageControl);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "TableSectionControl";
            this.Size = new System.Drawing.Size(465, 428);
            this.Controls.SetChildIndex(this.lnkPageControl, 0);
            this.Controls.SetChildIndex(this.pnlUserArea, 0);
            this.pnlUserArea.ResumeLayout(false);
            this.pnlInputsArea.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.tlbToolbar.ResumeLayout(false);
            this.tlbToolbar.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		#region Class Methods
        
        /// <summary>
        /// Insere um item na barra de ferramentas.
        /// </summary>
        /// <param name="item">
        /// Item a ter inserido.
        /// </param>
        protected void InsertToolItem(ToolStripItem item)
        {
            this.tlbToolbar.Items.Add(item);
        }


        /// <summary>
        /// Insere um item na barra da ferramentas.
        /// </summary>
        /// <param name="index">
        /// Indice que o item a ser inserido deve estar.
        /// </param>
        /// <param name="item">
        /// Item a ter inserido.
        /// </param>
        protected void InsertToolItem(int index, ToolStripItem item)
        {
            this.tlbToolbar.Items.Insert(index, item);
        }

        /// <summary>
        /// Close the filter container.
        /// </summary>
        public void CloseFilterContainer()
        {
            this.mhcFilter.Expanded = false;
        }

		protected MotionHiddenExclusiveExpansion ExpansionEx
		{
			get
			{
				return this.mobjMotionExpansionEx;
			}
		}

		/// <summary>
		/// Get or set the control in the edit container.
		/// </summary>
		public InputControl EditControl
		{
			get
			{
				return mobjEditContainer.InnerControl;
			}
			set
			{
				// The handler is detached from the old control before it is replaced. Otherwise
				// the old control would keep forwarding link clicks, and setting the same control
				// again would subscribe it twice.
				if (mobjEditContainer.InnerControl != null)
					mobjEditContainer.InnerControl.LinkClicked -= new LinkEventHandler(MessageControl_LinkClicked);

				mobjEditContainer.InnerControl = value;

				// A null value clears the edit control, and no handler is attached then.
				if (mobjEditContainer.InnerControl != null)
					mobjEditContainer.InnerControl.LinkClicked += new LinkEventHandler(MessageControl_LinkClicked);
			}
		}

		void MessageControl_LinkClicked(object sender, LinkArgs e)
		{
			OnMessageLinkClicked(e.LinkName, e.LinkText);
		}

		/// <summary>
		/// Preenche a tabela com um DataSet.
		/// </summary>
		/// <param name="dataSource">DataSet destino.</param>
		protected void FillTable(DataSet dataSource)
		{
			this.dlvTable.DataSource = dataSource;
		}

		/// <summary>
		/// Atualiza a linha em exibição na tabela.
		/// </summary>
		/// <param name="objOldDataRow">Referência da linha antiga.</param>
		/// <param name="objNewDataRow">Linha onde será atualizada.</param>
		protected void UpdateRow(DataRow objOldDataRow, DataRow objNewDataRow)
		{
			this.dlvTable.UpdateRow(objOldDataRow, objNewDataRow);
		}

		/// <summary>
		/// Insere o campo que será usado para definir o ícone a ser exibido em cada linha.
		/// </summary>
		/// <param name="strIconField">Nome do campo contendo o índice da ImageList.</param>
		/// <param name="ilsImages">ImageList associado a tabela.</param>
		protected void SetImageIconField(string strIconField, ImageList ilsImages)
		{
			this.dlvTable.IconField = strIconField;
			this.dlvTable.SmallImageList = ilsImages;
		}

		/// <summary>
		/// Insere o ícone padrão de cada linha.
		/// </summary>
		/// <param name="ilsImages">ImageList associado a tabela.</param>
		protected void SetImageIcon(ImageList ilsImages)
		{
			// A fixed field name is set in place of a real icon column, together with the image
			// list, for the default-icon case.
			this.dlvTable.IconField = "NO_FIELD";
			this.dlvTable.SmallImageList = ilsImages;
		}

		/// <summary>
		/// Ajusta a posição e o tamanho do controle de edição.
		/// </summary>
		protected void AdjustEditBounds(Control control)
		{
			this.mhcEdit.AdjustBounds(control);
		}

		/// <summary>
		/// Adiciona uma coluna na tabela.
		/// </summary>
		/// <param name="strFiled">Campo relacionado.</param>
		/// <param name="strAlias">Nome da coluna.</param>
		/// <param name="intWidth">Largura da coluna.</param>
		protected void AddColumnField(string strFiled, string strAlias, int intWidth)
		{
			this.dlvTable.AddColumnField(strFiled, strAlias, intWidth);
		}

		/// <summary>
		/// Adiciona uma coluna na tabela.
		/// </summary>
		/// <param name="strFiled">Campo relacionado.</param>
		/// <param name="strAlias">Nome da coluna.</param>
		/// <param name="strFormat">Formatação dos dados da coluna.</param>
		/// <param name="intWidth">Largura da coluna.</param>
		protected void AddColumnField(string strFiled, string strAlias, string strFormat, int intWidth)
		{
			this.dlvTable.AddColumnField(strFiled, strAlias, strFormat, intWidth);
		}

		/// <summary>
		/// Insere um controle na área de inserção.
		/// </summary>
		/// <param name="title">Título do controle.</param>
		/// <param name="inputCtrl">Referência do controle a ser inserido.</param> 
		protected void AddInput(string title, InputControl inputCtrl)
		{
			// Keys.Back is passed as the key when the input has no keyboard shortcut.
			AddInput(title, string.Empty, false, Keys.Back, inputCtrl);
		}

		/// <summary>
		/// Insere um controle na área de inserção.
		/// </summary>
		/// <param name="title">Título do controle.</param>
		/// <param name="subtitle">Subtítulo do controle.</param>
		/// <param name="control">Deve ser verdadeiro para exibir o atalho do teclado do botão.</param>
		/// <param name="key">Chave do atalho do teclado, caso seja ignorada o atalho é desconsiderado.</param>
		/// <param name="inputCtrl">Referência do controle a ser inserido.</param>
		protected void AddInput(string title, string subtitle, bool control, Keys key, InputControl inputCtrl)
		{		
			mobjInputContainer.AddInput(title, subtitle, control, key, inputCtrl);

			// Each input added here forwards its link clicks through OnMessageLinkClicked.
			inputCtrl.LinkClicked += new LinkEventHandler(MessageControl_LinkClicked);

			// Clearing and then re-setting the inner control makes the insert panel take up the
			// container again after its input list has grown.
			mhcInsert.InnerControl = null;
			mhcInsert.InnerControl = mobjInputContainer;
		}

		/// <summary>
		/// Remove um controle da área de inserção.
		/// </summary>
		/// <param name="inputCtrl">Controle a ser removido.</param>
		protected void RemoveInput(InputControl inputCtrl)
		{
			// The handler is detached before removal so the removed control stops raising section
			// link events.
			inputCtrl.LinkClicked -= new LinkEventHandler(MessageControl_LinkClicked);

			mobjInputContainer.RemoveInput(inputCtrl);
		}

		#endregion

		#region Event Methods

		/// <summary>
		/// Method used to arrange the focus.
		/// </summary>
		private void LateFocus()
		{
			this.dlvTable.Focus();
		}

		/// <summary>
		/// Fire the row selection event with a data row as parameter.
		/// </summary>
		/// <param name="dataRow">Data row parameter.</param>
		private void FireRowSelectionChanged(DataRow dataRow)
		{
			this.OnRowSelectionChanged(dataRow);

			// Focus is given back to the table only after the queued messages run. Anything
			// OnRowSelectionChanged does to move focus therefore ends with the table focused
			// again.
			this.BeginInvoke(new MethodInvoker(LateFocus));
		}

		#endregion

		#region DisplayStructure Methods

        private void UpdatePagesControl()
        {
            // Zero or negative counts become 1, so the page control always has at least one page.
            int pageCount = GetPagesCount(ROWS_PER_PAGE, mhcFilter.Expanded);

            if (pageCount <= 0)
                pageCount = 1;

            if (pageCount != lnkPageControl.PagesCount)
            {
                lnkPageControl.PagesCount = pageCount;

                // If the count shrank below the current page, the last page is selected. Moving
                // from 5 pages on page 4 to 3 pages selects page 2.
                if (mintCurrentPage >= lnkPageControl.PagesCount)
                    lnkPageControl.CurrentPage = lnkPageControl.PagesCount - 1;
            }
        }

		/// <summary>
		/// Refresh the datalistview table.
		/// </summary>
		public void RefreshTable()
		{
            // Turning the filter on or off changes which rows are paged, so paging starts again
            // from the first page.
            if (mblnLastFilterState != mhcFilter.Expanded)
            {
                mblnLastFilterState = mhcFilter.Expanded;
                lnkPageControl.CurrentPage = 0;
            }

            UpdatePagesControl();

            this.OnBeforeRefreshTable();

			// The offset counts rows, not pages. Page 2 with 100 rows per page asks for rows 200
			// to 299.
			this.OnTableUpdateRequest(ROWS_PER_PAGE * mintCurrentPage,
                ROWS_PER_PAGE, mhcFilter.Expanded);
		}

		/// <summary>
		/// Refresh the datalistview table.
		/// </summary>
		public void RefreshRow(DataRow objDataRow)
		{
			this.OnRowUpdateRequest(objDataRow);
		}

        /// <summary>
        /// Gets the pages count.
        /// </summary>
        /// <param name="rowsPerPage">Rows per page.</param>
        /// <param name="hasFilter">Determinate if is filtering.</param>
        /// <returns>Rows count.</returns>
        protected virtual int GetPagesCount(int rowsPerPage, bool hasFilter)
        {
            // By default everything fits on a single page. Subclasses that page their data
            // override this.
            return 1;
        }

		protected virtual void OnBeforeRefreshTable()
		{
		}

        /// <summary>
        /// Método invocado quando um item é preenchido na tabela.
        /// </summary>
        /// <param name="item">
        /// Item da tabela a ser preenchido.
        /// </param>
        /// <param name="row">
        /// Dados a preencherem o item da tabela.
        /// </param>
        protected virtual void OnItemFill(ListViewItem item, DataRow row)
		{
		}

        /// <summary>
        /// Evento disparado quando é solicitada a atualização da tabela.
        /// </summary>
        /// <param name="offset">Deslocamento de registros.</param>
        /// <param name="length">Quantidade de registros a atualizar.</param>
        /// <param name="hasFilter">Informa se existe filtro.</param>
        protected virtual void OnTableUpdateRequest(int offset, int length, bool hasFilter)
		{
		}

        /// <summary>
        /// Evento disparado quando é solicitada a atualização da linha da tabela.
        /// </summary>
        /// <param name="objOldDataRow">Referência da linha antiga.</param>
        protected virtual void OnRowUpdateRequest(DataRow objOldDataRow)
		{
		}

        /// <summary>
        /// Evento disparado quando a linha da tabela é alterada.
        /// </summary>
        /// <param name="dataRow">Linha selecionada.</param>
        protected virtual void OnRowSelectionChanged(DataRow dataRow)
		{
		}

		/// <summary>
		/// Evento chamdo quando um registro é removido da seleção
		/// </summary>
		protected virtual bool OnRowRemoved(DataRow dataRow)
		{
			return false;
		}

        protected virtual void OnMessageLinkClicked(string linkName, string linkText)
		{
		}

		#endregion

		#region Properties

		/// <summary>
        /// Current page.
        /// </summary>
        public int CurrentPage
        {
            get
            {
                return mintCurrentPage;
            }
        }

		protected int TabSelected
		{
			get
			{
				return mobjInputContainer.TabSelected;
			}
			set
			{
				 mobjInputContainer.TabSelected = value;
			}
		}

        protected MultipleToolTips ShortcutTips
        {
            get
            {
                return this.mobjShortcutTips;
            }
        }

		protected FilterControl FilterControl
		{
			get
			{
				// The cast fails if the filter panel holds a control that is not a FilterControl.
				return (FilterControl)mhcFilter.InnerControl;
			}
			set
			{
				mhcFilter.InnerControl = value;

				if (value != null)
				{
					// A null filter leaves SectionOwner untouched and simply empties the filter
					// panel.
					value.SectionOwner = this;
				}
			}
		}

		#endregion

		#region DataListView Handlers 
		private void dlvTable_ItemFill(object sender, DataListViewArgs e)
		{
			this.OnItemFill(e.Item, e.Row);
		}

		#endregion

		#region FilterControl Handlers
		private void mhcFilter_ExpansionTerminated(object sender, EventArgs e)
		{
            // Once the filter panel has finished opening, its text is selected so typing replaces
            // the previous filter.
            if (mhcFilter.Expanded && FilterControl != null)
                this.FilterControl.SelectAll();

            // The table is refreshed on both open and close, because the filter state decides
            // which rows are requested.
            RefreshTable();
		}

		private void mhcFilter_ExpandedChanged(object sender, EventArgs e)
		{
           
		}

		#endregion

		#region InputContainer Handlers
		private void mhcInsert_ExpandedChanged(object sender, EventArgs e)
		{
			try
			{
				mhcEdit.ExpandedChanged -= new EventHandler(mhcEdit_ExpandedChanged);

				if (mhcEdit.Expanded)
					mhcEdit.Expanded = false;
			}
			finally
			{
				mhcEdit.ExpandedChanged += new EventHandler(mhcEdit_ExpandedChanged);
			}
		}

		private void mhcEdit_ExpandedChanged(object sender, EventArgs e)
		{
			try
			{
				mhcInsert.ExpandedChanged -= new EventHandler(mhcInsert_ExpandedChanged);

				if (mhcInsert.Expanded)
					mhcInsert.Expanded = false;
			}
			finally
			{
				mhcInsert.ExpandedChanged += new EventHandler(mhcInsert_ExpandedChanged);
			}
		}
		#endregion


        #region Data View Events

        private void dlvTable_ItemActivate(object sender, EventArgs e)
		{
			mhcEdit.Expanded = true;
		}

		// sometimes, we need that the final decision to be forced later on the
		// Windows Form queue.
		private void SelectionChangedFinalDecision(object sender, EventArgs e)
		{
			if (this.hasSelectionChanged)
				FireRowSelectionChanged(null);
		}

		private void dlvTable_SelectedIndexChanged(object sender, EventArgs e)
		{
			// If some item is selected, we decided at this very moment that the
			// selection changed. Otherwise, we only tell the first time the
			// user select a valid item.
			if (dlvTable.SelectedItems.Count > 0)
			{
				// Clearing the flag cancels any queued null notification from the deselect step
				// that came just before.
				hasSelectionChanged = false;
				// Assumes every item's Tag holds the DataRow it was filled from.
				FireRowSelectionChanged((DataRow)(dlvTable.SelectedItems[0].Tag));
				tlbtRemove.Enabled = true;
			}
			else
			{
				hasSelectionChanged = true;

				// When the selection moves from one row to another, the list first raises this
				// event with nothing selected and then again with the new row. The null
				// notification is queued, and the second event clears hasSelectionChanged before
				// it runs, so listeners only get null when the selection really ends up empty.
				this.BeginInvoke(new EventHandler(SelectionChangedFinalDecision),
					new object[] { sender, e });

				tlbtRemove.Enabled = false;
			}
		}

        private void tlbtRemove_Click(object sender, EventArgs e)
		{
			if (dlvTable.SelectedItems.Count > 0)
			{
				ListViewItem item = dlvTable.SelectedItems[0];

				// Only a true return from the subclass removes the row from the view. The default
				// override returns false, so the row stays.
				if (OnRowRemoved((DataRow)item.Tag))
				{
					// The index is read before Remove, because afterwards the item no longer
					// belongs to the list. The row now at that index gets selected, or else the
					// last row. With 5 rows, removing index 4 selects index 3, and removing index
					// 1 selects the row that was at index 2.
					int itemIndex = item.Index;
	
					item.Remove();
	
					if (dlvTable.Items.Count > 0)
					{
						if (itemIndex < dlvTable.Items.Count)
							dlvTable.Items[itemIndex].Selected = true;
						else
							dlvTable.Items[dlvTable.Items.Count - 1].Selected = true;
					}

                    // A removal can lower the page count. Recomputing it moves the current page
                    // back if it now lies past the end.
                    UpdatePagesControl();
				}
			}
		}

        private void dlvTable_KeyDown(object sender, KeyEventArgs e)
		{
			// The Delete key follows the enabled state of the remove button, so it does nothing
			// while no row is selected.
			if (e.KeyCode == Keys.Delete && tlbtRemove.Enabled)
				tlbtRemove_Click(this, EventArgs.Empty);
		}

        #endregion

        #region IShortcutControl Members

        /// <summary>
        /// Tell the user using the keyboard that he has the intention to do some action over the control.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Key event arguments.</param>
        public virtual void SolveShortcut(object sender, KeyEventArgs e)
        {
            // Ctrl+R, Ctrl+E and Ctrl+F toggle the same panels whose hints are registered in the
            // constructor.
            if (e.Control)
                switch (e.KeyCode)
                {
                    case Keys.R:
                        mhcInsert.Expanded = !mhcInsert.Expanded;
                        break;

                    case Keys.E:
                        mhcEdit.Expanded = !mhcEdit.Expanded;
                        break;

                    case Keys.F:
                        mhcFilter.Expanded = !mhcFilter.Expanded;
                        break;
                }

            // Each later handler runs only while no earlier one has set SuppressKeyPress. That
            // stops one key press from triggering more than one action.
            if (!e.SuppressKeyPress)
                ShortcutSender.Send(sender, e, this.Controls);

            if (!e.SuppressKeyPress)
                mobjEditContainer.SolveShortcut(sender, e);
        }

        /// <summary>
        /// Turn visible the shortcut tips controls.
        /// </summary>
        public virtual void ShowShortcuts()
        {
            this.mobjShortcutTips.ShowAll();
            this.mobjInputContainer.ShowShortcuts();
            this.mobjEditContainer.ShowShortcuts();

            // The input container is also registered with ShortcutSender so its own hints appear.
            // HideShortcuts undoes this in the same order.
            ShortcutSender.Show(this.mobjInputContainer);
        }

        /// <summary>
        /// Hide tips shortcuts of the control.
        /// </summary>
        public virtual void HideShortcuts()
        {
            this.mobjShortcutTips.HideAll();
            this.mobjInputContainer.HideShortcuts();
            this.mobjEditContainer.HideShortcuts();
            ShortcutSender.Hide(this.mobjInputContainer);
        }

        #endregion

        #region Page Control Events

        private void lnkPageControl_CurrentPageChanged(object sender, EventArgs e)
        {
            mintCurrentPage = lnkPageControl.CurrentPage;

            // A negative page from the page control is treated as the first page.
            if (mintCurrentPage < 0)
                mintCurrentPage = 0;

            RefreshTable();
        }

        #endregion
    }
}
