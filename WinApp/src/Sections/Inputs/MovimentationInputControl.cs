namespace WinApp.Sections.Inputs
{
    using System;
    using System.Windows.Forms;
    using Caldazo.Psicotropicos.Lib.DataObjects;
    using TalnoZa;

    /// <summary>
    /// Base das entradas (compras) e saídas (vendas) de medicamentos: a linha do medicamento,
    /// lote, quantidade e data do movimento, a confirmação, o cancelamento e o aviso das datas
    /// anteriores ao inventário. Cada controle grava o seu movimento e valida os seus campos.
    /// </summary>
    public abstract class MovimentationInputControl : InputControl
    {
        private System.ComponentModel.Container components = null;
        protected TalnoZa.Data.TextBox.DataHyperTextBox htbProduct;
        protected TalnoZa.Data.TextBox.QueryHyperTextBox htbManufactureGroupNumber;
        protected TalnoZa.HyperTextBox htbLength;
        private TalnoZa.HyperTextBox mhtbMovimentationDate;

        protected MovimentationInputControl()
            : base()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer

        /// <summary>
        /// Propriedades comuns da linha do medicamento, lote, quantidade e data do movimento: os
        /// rótulos na altura intTop, as caixas logo abaixo, com as tabulações a partir de
        /// intTabIndex. htbDate passa a ser a caixa da data do movimento. O nome dos rótulos e da
        /// caixa da data, o texto do rótulo da data e o que difere no lote e na quantidade ficam
        /// com cada controle.
        /// </summary>
        protected void InitializeManufactureGroupRow(int intTop, int intTabIndex, Label lblProduct,
            Label lblManufactureGroup, Label lblLength, Label lblDate, HyperTextBox htbDate)
        {
            int intBoxTop = intTop + 16;
            mhtbMovimentationDate = htbDate;
            // 
            // lblProduct
            // 
            lblProduct.AutoSize = true;
            lblProduct.Location = new System.Drawing.Point(17, intTop);
            lblProduct.Text = "Medicamento";
            // 
            // htbProduct
            // 
            this.htbProduct.Blocked = true;
            this.htbProduct.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
            this.htbProduct.DataFieldText = "FULL_NAME";
            this.htbProduct.DataFieldValue = "PRODUCT_ID";
            this.htbProduct.DataTable = "VW_PROD_MEDICINE_MANUFACTURE";
            this.htbProduct.IsDropDown = true;
            this.htbProduct.Limit = 20;
            this.htbProduct.Location = new System.Drawing.Point(20, intBoxTop);
            this.htbProduct.Name = "htbProduct";
            this.htbProduct.ShowPopDown = true;
            this.htbProduct.Size = new System.Drawing.Size(367, 20);
            this.htbProduct.TabIndex = intTabIndex;
            this.htbProduct.SelectionChanged += new System.EventHandler(this.htbProduct_SelectionChanged);
            // 
            // lblManufactureGroup
            // 
            lblManufactureGroup.AutoSize = true;
            lblManufactureGroup.Location = new System.Drawing.Point(393, intTop);
            lblManufactureGroup.Text = "Lote";
            // 
            // htbManufactureGroupNumber: os lotes de nenhum produto até a escolha do medicamento
            // 
            this.htbManufactureGroupNumber.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
            this.htbManufactureGroupNumber.DataFieldText = "m.NUMBER";
            this.htbManufactureGroupNumber.DataFieldValue = "m.ID";
            this.htbManufactureGroupNumber.Limit = 20;
            this.htbManufactureGroupNumber.Location = new System.Drawing.Point(394, intBoxTop);
            this.htbManufactureGroupNumber.Name = "htbManufactureGroupNumber";
            this.htbManufactureGroupNumber.QuerySQL = string.Format(ManufactureGroupQuery, 0);
            this.htbManufactureGroupNumber.ShowPopDown = true;
            this.htbManufactureGroupNumber.Size = new System.Drawing.Size(121, 20);
            this.htbManufactureGroupNumber.TabIndex = intTabIndex + 1;
            // 
            // lblLength
            // 
            lblLength.AutoSize = true;
            lblLength.Location = new System.Drawing.Point(517, intTop);
            lblLength.Text = "Qtde";
            // 
            // htbLength
            // 
            this.htbLength.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbLength.IsDropDown = false;
            this.htbLength.Location = new System.Drawing.Point(521, intBoxTop);
            this.htbLength.Name = "htbLength";
            this.htbLength.ShowPopDown = false;
            this.htbLength.Size = new System.Drawing.Size(27, 20);
            this.htbLength.TabIndex = intTabIndex + 2;
            // 
            // lblDate
            // 
            lblDate.AutoSize = true;
            lblDate.Location = new System.Drawing.Point(551, intTop);
            // 
            // htbDate
            // 
            htbDate.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            htbDate.IsDropDown = false;
            htbDate.Location = new System.Drawing.Point(554, intBoxTop);
            htbDate.Mask = "00/00/00";
            htbDate.ShowPopDown = true;
            htbDate.Size = new System.Drawing.Size(64, 20);
            htbDate.TabIndex = intTabIndex + 3;
            htbDate.ValidatingType = typeof(System.DateTime);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Lotes oferecidos para o produto escolhido ({0} é o produto; 0 sem produto).
        /// </summary>
        protected abstract string ManufactureGroupQuery { get; }

        /// <summary>
        /// Caixa da data do movimento (recebimento ou venda), a da linha do lote.
        /// </summary>
        protected HyperTextBox MovimentationDateBox
        {
            get { return mhtbMovimentationDate; }
        }

        /// <summary>
        /// Caixa da data do documento do movimento (nota ou receita).
        /// </summary>
        protected abstract HyperTextBox DocumentDateBox { get; }

        /// <summary>
        /// Primeira caixa do formulário, que recebe o foco quando ele é limpo.
        /// </summary>
        protected abstract Control FirstBox { get; }

        /// <summary>
        /// Grava o movimento já validado: inclui na inclusão e altera na edição.
        /// </summary>
        protected abstract void SaveMovimentation();

        /// <summary>
        /// Para no primeiro erro, com a mensagem e o foco no campo.
        /// </summary>
        protected abstract bool ValidateFields();

        /// <summary>
        /// Confere o estoque do lote para a quantidade digitada, fora das datas anteriores ao
        /// inventário; mostra o erro e devolve false quando não dá.
        /// </summary>
        protected abstract bool ValidateStock(decimal decLength);

        protected override void OnCancelClicked()
        {
            if (this.InputRole == InputRoles.Insert)
            {
                ClearFields();
                FirstBox.Focus();
            }
            else
            {
                LoadFields();
                this.btCancel.Focus();
            }
        }

        protected override bool OnConfirmClicked()
        {
            if (!ValidateFields())
                return false;

            InsertDateOnTop(MovimentationDateBox, Convert.ToDateTime(MovimentationDateBox.Text));
            InsertDateOnTop(DocumentDateBox, Convert.ToDateTime(DocumentDateBox.Text));

            SaveMovimentation();

            if (this.InputRole == InputRoles.Edit)
            {
                this.RefreshRow(this.InputDataRow);
            }
            else
            {
                this.RefreshTable();
                ClearFields();
                FirstBox.Focus();
            }
            return true;
        }

        /// <summary>
        /// A quantidade e a data do movimento; fora das datas anteriores ao inventário, também o
        /// estoque do lote (ValidateStock) e a data da movimentação.
        /// </summary>
        protected bool ValidateLengthAndDate(string strDateMessage)
        {
            decimal decLength;
            if (ErrorOnCondition(!decimal.TryParse(htbLength.Text, out decLength) || decLength <= 0, htbLength, true, "É necessário informar a quantidade."))
                return false;
            if (ErrorOnCondition(!CaldazoUtils.IsDate(MovimentationDateBox.Text), MovimentationDateBox, true, strDateMessage))
                return false;

            DateTime dtMovimentation = Convert.ToDateTime(MovimentationDateBox.Text);
            if (!GetBlockLengthUpdateStatus(dtMovimentation))
            {
                if (!ValidateStock(decLength))
                    return false;

                if (!ValidateMovimentationDate(dtMovimentation))
                {
                    MovimentationDateBox.Focus();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Data do movimento anterior ao inventário: o movimento não mexe no estoque.
        /// </summary>
        protected bool IsBeforeInventory
        {
            get { return GetBlockLengthUpdateStatus(Convert.ToDateTime(MovimentationDateBox.Text)); }
        }

        /// <summary>
        /// Soma a quantidade ao estoque do lote (uma quantidade negativa tira do lote).
        /// </summary>
        protected void AddToStock(long lngManufactureGroupID, decimal decLength)
        {
            ManufactureGroup objManufactureGroup = new ManufactureGroup(lngManufactureGroupID);
            objManufactureGroup.ProductLength += decLength;
            objManufactureGroup.Update();
        }

        /// <summary>
        /// Limpa o medicamento, o lote, a quantidade e a data do movimento; cada controle limpa
        /// antes os seus campos.
        /// </summary>
        protected virtual void ClearFields()
        {
            htbProduct.Clear();
            htbManufactureGroupNumber.Clear();
            htbLength.Clear();
            MovimentationDateBox.Clear();
        }

        /// <summary>
        /// Põe a data no topo da lista da caixa, sem repetir, e deixa o texto como estava.
        /// </summary>
        protected void InsertDateOnTop(HyperTextBox objHyperTextBox, DateTime dtDate)
        {
            string strTemp = objHyperTextBox.Text;
            objHyperTextBox.Text = dtDate.ToString("dd/MM/yy");
            HyperTextItem htItem = objHyperTextBox.SelectedItem;
            if (htItem != null)
            {
                objHyperTextBox.Items.Remove(htItem);
            }
            objHyperTextBox.Items.Insert(0, new HyperTextItem(dtDate.ToString("dd/MM/yy")));
            objHyperTextBox.Text = strTemp;
        }

        /// <summary>
        /// Ao sair da data do movimento: avisa quando ela é anterior ao inventário.
        /// </summary>
        protected void WarnIfBeforeInventory()
        {
            try
            {
                if (IsBeforeInventory)
                {
                    ShowMessage(MessageTypes.Warning, "Atenção, lançamentos com datas retroativas ao inventário não são " +
                        "contabilizados no estoque, nem enviados a ANVISA");
                }
            }
            catch
            {
            }
        }

        #endregion

        #region Auxiliares

        private void htbProduct_SelectionChanged(object sender, EventArgs e)
        {
            long lngProductId = 0;
            if (htbProduct.SelectedValue != null)
                lngProductId = Convert.ToInt64(htbProduct.SelectedValue);
            htbManufactureGroupNumber.QuerySQL = string.Format(ManufactureGroupQuery, lngProductId);
        }

        #endregion
    }
}
