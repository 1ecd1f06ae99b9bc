using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;

using Caldazo.Psicotropicos.Lib;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Notification;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

using WinApp.Sections.Filters;
using WinApp.Sections.Inputs;
using WinApp.IdleProcesses;


namespace WinApp.Sections
{
    public class MovimentationChemistrySectionControl : TableSectionControl
    {
        /// <summary>
        /// Tipos de movimentação disponíveis no sistema.
        /// </summary>
        private enum EnumMovimentation
        {
            Purchase = 1,
            Sell     = 2,
            Transfer = 3,
            Lost     = 4
        }
        /// <summary>
        /// Variável de Requisição de espaço de armazenamento necessária.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.Label lbLost;
        private System.Windows.Forms.Label lbTransfer;
        private System.Windows.Forms.Label lbSell;
        private System.Windows.Forms.Label lbPurchase;
        private ImageList imageListIcon;

        #region EDIT CONTROLS
        /// <summary>
        /// Filtro
        /// </summary>
        private MovimentationFilterControl mobjFilter = new MovimentationFilterControl();
        /// <summary>
        /// Controle de edição de entrada de insumos.
        /// </summary>
        private PurchaseChemistryInputControl mobjPurchaseChemistryEditControl = new PurchaseChemistryInputControl();
        /// <summary>
        /// Controle de edição para saída de insumos.
        /// </summary>
        private LostChemistryInputControl mobjLostChemistryEditControl = new LostChemistryInputControl();
        /// <summary>
        /// Controle de edição para saída de insumos.
        /// </summary>
        private SellChemistryInputControl mobjSellChemistryEditControl = new SellChemistryInputControl();
        /// <summary>
        /// Controle de edição para as transferências de insumos.
        /// </summary>
        private TransferChemistryInputControl mobjTransferChemistryEditControl = new TransferChemistryInputControl();
        #endregion

        /// <summary>
        /// Cores possíveis de aparecer na listagem de acordo com o status da mensagem no inventário.
        /// (cor) , status da mensagem
        /// </summary>
        private Dictionary<long, Color> mobjMessageColorMap = new Dictionary<long, Color>();
        /// <summary>
        /// Data de realização do último inventário que fora enviado e aceito pela ANVISA.
        /// </summary>
        private DateTime mdtInventoryDate = DateTime.MinValue;
        #region METODO CONSTRUTOR
        /// <summary>
        /// Construtor
        /// </summary>
        public MovimentationChemistrySectionControl()
        {
            InitializeComponent();

            AddInput("Entradas", "CTRL + N", true, Keys.N, new PurchaseChemistryInputControl());
            AddInput("Saídas", "CTRL + S", true, Keys.S, new SellChemistryInputControl());
            AddInput("Transferências", "CTRL + T", true, Keys.T, new TransferChemistryInputControl());
            AddInput("Perdas", "CTRL + P", true, Keys.P, new LostChemistryInputControl());

            TabSelected = 0;
            FilterControl = mobjFilter;

            SetImageIconField("OPERATION_TYPE", this.imageListIcon);
            AddColumnField("OPERATION_DATE", "Data", "{0:dd/MM/yy}", 60);
            AddColumnField("OPERATION", "Histórico", 200);
            AddColumnField("DOCUMENT_NUMBER", "Nº Documento", 100);
            AddColumnField("PRODUCT_NAME", "Medicamento", 200);
            AddColumnField("MANUFACTURE_GROUP_NUMBER", "Lote", 80);
            AddColumnField("PRODUCT_LENGTH", "Quantidade", 80);

            FillTable(ViewChemistry.SelectToGridView("", DateTime.MinValue, DateTime.MaxValue));

            mobjPurchaseChemistryEditControl.InputRole = InputControl.InputRoles.Edit;
            mobjLostChemistryEditControl.InputRole = InputControl.InputRoles.Edit;
            mobjSellChemistryEditControl.InputRole = InputControl.InputRoles.Edit;
            mobjTransferChemistryEditControl.InputRole = InputControl.InputRoles.Edit;

            AdjustEditBounds(mobjSellChemistryEditControl);

            ValidationIdleProcess mobjValidationIdleProc = (ValidationIdleProcess) NotificationSender.Instance.GetIdleProcesss("Validation");
            mobjValidationIdleProc.OnValidationChanged += new ValidationIdleProcess.ValidationHandler(objValidationIdleProc_OnValidationChanged);
        }
        #endregion
        #region METODOS DESLEGATES
        // Atualiza o ListView, caso exista algum dado novo
        private void objValidationIdleProc_OnValidationChanged()
        {
            try
            {
                this.BeginInvoke(new MethodInvoker(UpdateForValidation));
            }
            catch { }
        }
        // Atualiza o ListView, caso exista algum dado novo
        private void UpdateForValidation()
        {
            RefreshTable();
        }
        #endregion
        #region OBTEM QTD DE PAGINAS
        /// <summary>
        /// Obtem a quantidade de páginas das movimentações do banco de dados do sistema.
        /// </summary>
        /// <param name="rowsPerPage">Linhas por página</param>
        /// <param name="hasFilter">Possui filtro</param>
        /// <returns>A quantidades de pgs dependendo da qtd de linhas passada.</returns>
        protected override int GetPagesCount(int rowsPerPage, bool hasFilter)
        {
            DateTime _StartDate = (!hasFilter || mobjFilter.Filters[1] == null) ? DateTime.MinValue  : DateTime.Parse(mobjFilter.Filters[1]);
            DateTime _EndDate   = (!hasFilter || mobjFilter.Filters[2] == null) ? DateTime.MaxValue : DateTime.Parse(mobjFilter.Filters[2]);

            return ViewChemistry.GetPagesCount(rowsPerPage, (hasFilter ? mobjFilter.Filters[0] : string.Empty), _StartDate, _EndDate);
        }
        #endregion
        #region PUXA INFO
        /// <summary>
        /// Define a QTD de linhas a ser apresentada na listView
        /// </summary>
        /// <param name="offset">Qtd Fixa</param>
        /// <param name="length">Qtd de linhas díspniveis de troca</param>
        /// <param name="hasFilter">Possui filtro</param>
        protected override void OnTableUpdateRequest(int offset, int length, bool hasFilter)
        {
            mobjMessageColorMap.Clear();

            DateTime _StartDate = mobjFilter.Filters[1] == null ? DateTime.MinValue : DateTime.Parse(mobjFilter.Filters[1]);
            DateTime _EndDate = mobjFilter.Filters[2] == null ? DateTime.MaxValue : DateTime.Parse(mobjFilter.Filters[2]);

            if (hasFilter)
            {
                FillTable(ViewChemistry.SelectToGridView(offset, length, mobjFilter.Filters[0], _StartDate, _EndDate));
            }
            else
            {
                FillTable(ViewChemistry.SelectToGridView(offset, length, string.Empty, DateTime.MinValue, DateTime.MaxValue));
            }
        }
        #endregion
        #region OBTEM INFO LINHA SELECIONADA
        /// <summary>
        /// Atualiza os dados para a linha de acordo com a tabela do banco de dados.
        /// </summary>
        /// <param name="objOldDataRow">Linha a ser atualizada.</param>
        protected override void OnRowUpdateRequest(DataRow objOldDataRow)
        {
            DataRow objNewDataRow = ViewChemistry.SelectRow(objOldDataRow);

            UpdateRow(objOldDataRow, objNewDataRow);

            switch((EnumMovimentation) objOldDataRow["OPERATION_TYPE"])
            {
                case EnumMovimentation.Purchase:
                    mobjPurchaseChemistryEditControl.InputDataRow = objNewDataRow;
                    break;
                case EnumMovimentation.Lost:
                    mobjLostChemistryEditControl.InputDataRow = objNewDataRow;
                    break;
                case EnumMovimentation.Sell:
                    mobjSellChemistryEditControl.InputDataRow = objNewDataRow;
                    break;
                case EnumMovimentation.Transfer:
                    mobjTransferChemistryEditControl.InputDataRow = objNewDataRow;
                    break;
            }
        }
        #endregion
        #region SELECIONA LINHA
        /// <summary>
        /// Seleciona linha clikada na ListView.
        /// </summary>
        /// <param name="dataRow">Dados da linha selecionada.</param>
        protected override void OnRowSelectionChanged(DataRow dataRow)
        {
            lbPurchase.Font = new System.Drawing.Font("Tahoma", 8.0F);
            lbSell.Font = new System.Drawing.Font("Tahoma", 8.0F);
            lbTransfer.Font = new System.Drawing.Font("Tahoma", 8.0F);
            lbLost.Font = new System.Drawing.Font("Tahoma", 8.0F);
            if (dataRow != null)
            {
                switch ((EnumMovimentation)dataRow["OPERATION_TYPE"])
                {
                    case EnumMovimentation.Purchase:
                        this.EditControl = mobjPurchaseChemistryEditControl;
                        lbPurchase.Font = new System.Drawing.Font("Tahoma", 8.0F, FontStyle.Bold);
                        break;
                    case EnumMovimentation.Lost:
                        this.EditControl = mobjLostChemistryEditControl;
                        lbLost.Font = new System.Drawing.Font("Tahoma", 8.0F, FontStyle.Bold);
                        break;
                    case EnumMovimentation.Sell:
                        this.EditControl = mobjSellChemistryEditControl;
                        lbSell.Font = new System.Drawing.Font("Tahoma", 8.0F, FontStyle.Bold);
                        break;
                    case EnumMovimentation.Transfer:
                        this.EditControl = mobjTransferChemistryEditControl;
                        lbTransfer.Font = new System.Drawing.Font("Tahoma", 8.0F, FontStyle.Bold);
                        break;
                }
                this.EditControl.InputDataRow = dataRow;
            }
            else
            {
                this.EditControl = null;
            }         
        }
        #endregion
        #region REMOVE LINHA
        /// <summary>
        ///  Remove linha selecionada através usuário.
        /// </summary>
        /// <param name="dataRow">Dados selecioandos pelo usuario e clicando em remover.</param>
        protected override bool OnRowRemoved(DataRow dataRow)
        {
            if (dataRow != null)
            {
                DateTime _OperationDate = Convert.ToDateTime(dataRow["OPERATION_DATE"]);

                long _TopMessageID = TopMessage.GetTopMessageIDIntersection(_OperationDate);
                if (_TopMessageID != -1)
                {
                    TopMessage objTopMessage = new TopMessage(_TopMessageID);

                    ValidationUtils.MessageStates objMessageState = ValidationUtils.GetMessageState(objTopMessage);
                    if (objMessageState == ValidationUtils.MessageStates.Sended || 
                        objMessageState == ValidationUtils.MessageStates.Accepted|| 
                        objMessageState == ValidationUtils.MessageStates.Saved )
                    {
                        MessageBox.Show(this, "Não é possivel remover uma movimentação que já foi enviada ou aceita pela ANVISA.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return false;
                    }
                }

                switch ((EnumMovimentation)dataRow["OPERATION_TYPE"])
                {
                    case EnumMovimentation.Purchase:
                        return RemovePurchase(dataRow);
                    case EnumMovimentation.Lost:
                        return RemoveLost(dataRow);
                    case EnumMovimentation.Sell:
                        return RemoveSell(dataRow);
                    case EnumMovimentation.Transfer:
                        return RemoveTransfer(dataRow);
                }
            }
            return false;
        }
        /// <summary>
        /// Remove parametro de entrada do banco de dados padrão.
        /// </summary>
        /// <param name="dataRow">Dados selecioandos pelo usuario e clicando em remover.</param>
        /// <returns>Remove do banco de dados. </returns>
        private bool RemovePurchase(DataRow dataRow)
        {
            if (dataRow != null)
            {

                long _RelPurManuID = Convert.ToInt64(dataRow["id"]);
                RelPurchaseManufactureGroup objRelPurManu = new RelPurchaseManufactureGroup(_RelPurManuID);
                ManufactureGroup objManu = new ManufactureGroup(objRelPurManu.ManufactureGroupId);
                Purchase objPurchase = new Purchase(objRelPurManu.PurchaseId);

                if (Inventory.CanUpdateStore(objPurchase.PurchaseDate) && (objManu.ProductLength < objRelPurManu.ProductLength))
                {
                    MessageBox.Show(this, string.Format("Não será possível apagar essa venda, pois o estoque ficaria negativo "), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }

                if (MessageBox.Show(this, string.Format("Você deseja remover a venda ?"), Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    if (Inventory.CanUpdateStore(objPurchase.PurchaseDate))
                    {
                        objManu.ProductLength -= objRelPurManu.ProductLength;
                        objManu.Update();
                    }

                    objRelPurManu.Delete();
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Remove parametro de perda do banco de dados padrão.
        /// </summary>
        /// <param name="dataRow">Dados selecioandos pelo usuario e clicando em remover.</param>
        /// <returns>Remove de banco de dados.</returns>
        private bool RemoveLost(DataRow dataRow)
        {
            if (dataRow != null &&
                MessageBox.Show(this, string.Format("Você deseja remover a perda ?"), Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {

                long _RelLostManuID = Convert.ToInt64(dataRow["id"]);
                RelLostManufactureGroup objRelLostManu = new RelLostManufactureGroup(_RelLostManuID);

                Lost objPerda = new Lost(objRelLostManu.LostId);

                if (Inventory.CanUpdateStore(objPerda.LostDate))
                {
                    ManufactureGroup objManu = new ManufactureGroup(objRelLostManu.ManufactureGroupId);
                    objManu.ProductLength += objRelLostManu.ProductLength;
                    objManu.Update();
                }

                objRelLostManu.Delete();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Remove parametro de venda do banco de dados padrão.
        /// </summary>
        /// <param name="dataRow">Dados selecioandos pelo usuario e clicando em remover.</param>
        /// <returns>Remove de banco de dados.</returns>
        private bool RemoveSell(DataRow dataRow)
        {
            if (dataRow != null &&
                MessageBox.Show(this, string.Format("Você deseja remover a venda ?"), Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                long _RelSellManuID = Convert.ToInt64(dataRow["id"]);
                RelSellManufactureGroup objRelSellManu = new RelSellManufactureGroup(_RelSellManuID);
                Sell objSell = new Sell(objRelSellManu.SellId);

                if (Inventory.CanUpdateStore(objSell.SellDate))
                {
                    ManufactureGroup objManu = new ManufactureGroup(objRelSellManu.ManufactureGroupId);
                    objManu.ProductLength  += objRelSellManu.ProductLength * objRelSellManu.ProductSubLength;
                    objManu.Update();
                }

                objRelSellManu.Delete();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Remove parametro de transferencia do banco de dados padrão.
        /// </summary>
        /// <param name="dataRow">Dados selecioandos pelo usuario e clicando em remover.</param>
        /// <returns>Remove de banco de dados.</returns>
        private bool RemoveTransfer(DataRow dataRow)
        {
            if (dataRow != null &&
                MessageBox.Show(this, string.Format("Você deseja remover a transferência ?"), Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                long _RelTransManuID = Convert.ToInt64(dataRow["id"]);
                RelTransferManufactureGroup objRelTransManu = new RelTransferManufactureGroup(_RelTransManuID);
                Transfer objTrans = new Transfer(objRelTransManu.TransferId);

                if (Inventory.CanUpdateStore(objTrans.TransferDate))
                {
                    ManufactureGroup objManu = new ManufactureGroup(objRelTransManu.ManufactureGroupId);
                    objManu.ProductLength += objRelTransManu.ProductLength;
                    objManu.Update();
                }

                objRelTransManu.Delete();
                return true;
            }
            return false;
        }
        #endregion
        #region EXECUTA METODOS / ACOES
        /// <summary>
        /// Realiza ações antes da listview atualizar
        /// </summary>
        protected override void OnBeforeRefreshTable()
        {
            if (!Inventory.HasOpenInventory())
            {
                long _InventoryID = Inventory.SelectInventoryConfirmed();
                if (_InventoryID != -1)
                {
                    Inventory objInventory = new Inventory(_InventoryID);
                    this.mdtInventoryDate = objInventory.InventoryDate;
                }
            }
        }
        /// <summary>
        /// Atualiza a lista, trabahndo as cores de acordo com os status, atualização do banco de dados da ANVISA.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="dataRow"></param>
        protected override void OnItemFill(ListViewItem item, DataRow dataRow)
        {
            if (!dataRow.IsNull("TOP_MESSAGE_ID"))
            {
                long _TopMessageID = Convert.ToInt64(dataRow["TOP_MESSAGE_ID"]);
                if (_TopMessageID != 0)
                {
                    if (!this.mobjMessageColorMap.ContainsKey(_TopMessageID))
                    {
                        TopMessage objTopMessage = new TopMessage(_TopMessageID);

                        Color objColor = ValidationUtils.GetValidationColor(objTopMessage);

                        this.mobjMessageColorMap[_TopMessageID] = objColor;                       
                    }

                    item.BackColor = this.mobjMessageColorMap[_TopMessageID];
                }
            }
            EnumMovimentation objMovimentation = (EnumMovimentation)dataRow["OPERATION_TYPE"];
            if (objMovimentation == EnumMovimentation.Lost)
            {
                item.SubItems[2].Text = Constants.LOST_MOTIVES_CONST.GetNameByValue(Convert.ToInt32(dataRow["MOTIVE"]));
            }
            DateTime objMovimentationDate = (DateTime) dataRow["OPERATION_DATE"];
            if (objMovimentationDate > DateTime.MinValue && objMovimentationDate <= this.mdtInventoryDate)
            {
                item.BackColor = Color.Silver;
            }
        }
        #endregion
        #region LIMPA VARIAVEIS QTD
        /// <summary>
        /// Limpa as variáveis que consomem espaço de armazenamento.
        /// </summary>
        /// <param name="disposing">true Se os recursos gerenciados devem ser descartados; caso contrário, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Código gerado pelo Designer de Componentes

        /// <summary>
        /// Método necessário para suporte ao Designer - não modifique 
        /// o conteúdo desse método com o editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MovimentationChemistrySectionControl));
            this.panel1 = new System.Windows.Forms.Panel();
            this.lbLost = new System.Windows.Forms.Label();
            this.lbTransfer = new System.Windows.Forms.Label();
            this.lbSell = new System.Windows.Forms.Label();
            this.lbPurchase = new System.Windows.Forms.Label();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.imageListIcon = new System.Windows.Forms.ImageList(this.components);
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
            this.hdHeader.Image = global::WinApp.Properties.Resources.movimentation_chemistry_48;
            this.hdHeader.Title = "Movimentações de Insumos";
            // 
            // pnlInputsArea
            // 
            this.pnlInputsArea.Controls.Add(this.panel1);
            this.pnlInputsArea.Controls.SetChildIndex(this.hdHeader, 0);
            this.pnlInputsArea.Controls.SetChildIndex(this.panel1, 0);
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
            this.panel1.Location = new System.Drawing.Point(455, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(115, 73);
            this.panel1.TabIndex = 3;
            // 
            // lbLost
            // 
            this.lbLost.AutoSize = true;
            this.lbLost.Location = new System.Drawing.Point(25, 57);
            this.lbLost.Name = "lbLost";
            this.lbLost.Size = new System.Drawing.Size(40, 13);
            this.lbLost.TabIndex = 7;
            this.lbLost.Text = "Perdas";
            // 
            // lbTransfer
            // 
            this.lbTransfer.AutoSize = true;
            this.lbTransfer.Location = new System.Drawing.Point(25, 38);
            this.lbTransfer.Name = "lbTransfer";
            this.lbTransfer.Size = new System.Drawing.Size(78, 13);
            this.lbTransfer.TabIndex = 6;
            this.lbTransfer.Text = "Transferências";
            // 
            // lbSell
            // 
            this.lbSell.AutoSize = true;
            this.lbSell.Location = new System.Drawing.Point(25, 21);
            this.lbSell.Name = "lbSell";
            this.lbSell.Size = new System.Drawing.Size(38, 13);
            this.lbSell.TabIndex = 5;
            this.lbSell.Text = "Saídas";
            // 
            // lbPurchase
            // 
            this.lbPurchase.AutoSize = true;
            this.lbPurchase.Location = new System.Drawing.Point(25, 3);
            this.lbPurchase.Name = "lbPurchase";
            this.lbPurchase.Size = new System.Drawing.Size(50, 13);
            this.lbPurchase.TabIndex = 4;
            this.lbPurchase.Text = "Entradas";
            // 
            // pictureBox4
            // 
            this.pictureBox4.Image = global::WinApp.Properties.Resources.movimentation_16_red;
            this.pictureBox4.Location = new System.Drawing.Point(3, 20);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(16, 16);
            this.pictureBox4.TabIndex = 3;
            this.pictureBox4.TabStop = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = global::WinApp.Properties.Resources.movimentation_16_yellow;
            this.pictureBox3.Location = new System.Drawing.Point(3, 37);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(16, 16);
            this.pictureBox3.TabIndex = 2;
            this.pictureBox3.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::WinApp.Properties.Resources.movimentation_16_green;
            this.pictureBox2.Location = new System.Drawing.Point(3, 3);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(16, 16);
            this.pictureBox2.TabIndex = 1;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::WinApp.Properties.Resources.movimentation_16_blue;
            this.pictureBox1.Location = new System.Drawing.Point(3, 54);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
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
            // MovimentationChemistrySectionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "MovimentationChemistrySectionControl";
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
    }
}
