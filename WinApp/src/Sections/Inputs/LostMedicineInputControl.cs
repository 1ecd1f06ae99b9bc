using System;
using System.Data;
using System.Text;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.DataObjects;
using TalnoZa;

namespace WinApp.Sections.Inputs
{
    /// <summary>
    /// Inclusão e alteração de perdas de medicamentos.
    /// </summary>
    public partial class LostMedicineInputControl : InputControl
    {
        private RelLostManufactureGroup mobjRelLostManufactureGroup;

        #region funcoes privadas auxiliares

        private int TakeProductID(int intManGrpId)
        {
            int intProdId = 0;

            // If the query returns more than one batch, the last one's product wins; with none, 0
            // is returned.
            foreach (Caldazo.Psicotropicos.Lib.DataObjects.ManufactureGroup objMG in Caldazo.Psicotropicos.Lib.DataObjects.ManufactureGroup.SelectAll(intManGrpId))
            {
                intProdId = Convert.ToInt32(objMG.ProductId);
            }

            return intProdId;
        }

        #endregion

        #region Pontos de variação

        /// <summary>
        /// Lê a perda com o lote e o produto; varia com o tipo de produto da tela.
        /// </summary>
        protected virtual DataObjectRow SelectLost(long lngLostId)
        {
            return RelLostManufactureGroup.Select(lngLostId);
        }

        /// <summary>
        /// Nome completo do produto do lote; varia com a view de produtos da tela.
        /// </summary>
        protected virtual string GetProductFullName(long lngManufactureGroupId)
        {
            return ViewProdMedicineManufacture.GetFromManufactureGroup(lngManufactureGroupId).FullName;
        }

        /// <summary>
        /// Preenche a unidade de medida da ligação do lote com a perda; medicamentos não a usam.
        /// </summary>
        protected virtual void SetMeasureType(RelLostManufactureGroup objRelLostManufactureGroup, long lngManufactureGroupID)
        {
        }

        #endregion

        /// <summary>
        /// Inicializa os componentes da tela e seus respectivos valores default.
        /// </summary>
        public LostMedicineInputControl()
            :base()
        {
            InitializeComponent();

            //Carga de itens fixos do combobox de motivos
            LoadHyperTextBoxMotive();

            // Carga da data atual da perda no combobox
            InsertDateOnTop(htbLostDate, DateTime.Now);
        }

        #region Eventos

        /// <summary>
        /// Evento disparado ao trocar o lote.
        /// </summary>
        /// <param name="sender">htbManufactureGroup</param>
        /// <param name="e">Argumentos</param>
        private void htbManufactureGroup_SelectionChanged(object sender, EventArgs e)
        {
        }
        #endregion

        #region Implementação de métodos abstratos e virtuais

        /// <summary>
        /// Carrega os componentes com os valores recebidos.
        /// </summary>
        protected override void LoadFields()
        {
            //Carrega os valores default da classe base
            base.LoadFields();

            // Kept so that, on confirm, the previous batch and quantity of this loss are known and
            // can be restored before the new values are applied.
            mobjRelLostManufactureGroup = new RelLostManufactureGroup(Convert.ToInt64(InputDataRow["id"]));

            StringBuilder litags = new StringBuilder();
            DataObjectRow objDataObjectRow = SelectLost(Convert.ToInt64(InputDataRow["id"]));

            string number = objDataObjectRow["manufacture_group_number"].ToString();

            htbLength.Text = objDataObjectRow["product_length"].ToString();
            htbLostDate.Text = ((DateTime)objDataObjectRow["lost_date"]).ToString("dd/MM/yy");

            htbProduct.Text = objDataObjectRow["full_name"].ToString();

            // The saved batch number is allowed in the query even when its stock is now zero, so
            // the current batch of the loss stays selectable; quotes are doubled because the
            // number is placed inside a SQL string literal.
            htbManufactureGroupNumber.QuerySQL = string.Format("select id,number from manufacture_group where (prod_length>0 or number='{0}') and product_id={1}", number.Replace("'", "''"), objDataObjectRow["product_id"]);
            htbManufactureGroupNumber.Text = objDataObjectRow["manufacture_group_number"].ToString();
            // Motive is stored as a code and shown by its name from the constant table.
            htbMotive.Text = Constants.LOST_MOTIVES_CONST.GetNameByValue(objDataObjectRow["motive"]);   
        }

        /// <summary>
        /// Adiciona os tipos da tabela de perdas ao combobox de motivos, a tabela de perda possui tipos de perdas definidas pela ANVISA.
        /// </summary>
        private void LoadHyperTextBoxMotive()
        {        
            htbMotive.Items.Clear();
            foreach (var val in Constants.LOST_MOTIVES_CONST.Values)
            {
                htbMotive.Items.Add(new HyperTextItem(Constants.LOST_MOTIVES_CONST.GetNameByValue(val), val.ToString()));
            }
        }

        /// <summary>
        /// Carrega o medicamento com base no valor selecionado no lote.
        /// </summary>
        private void ShowProduct()
        {
            if (htbManufactureGroupNumber.SelectedValue != null)
            {
                // Only reached with a selected batch, so the product shown always follows that
                // batch and is locked against editing.
                htbProduct.Text = GetProductFullName(Convert.ToInt64(htbManufactureGroupNumber.SelectedValue));
                htbProduct.ReadOnly = true;
            }
            else
            {
                htbProduct.Text = "";
                htbProduct.ReadOnly = false;
            }
        }

        /// <summary>
        /// Se o form estiver em modo de alteração, cancela as mudanças e volta a tela de inserção
        /// caso estiver em modo de inserção, limpa os campos.
        /// </summary>
        protected override void OnCancelClicked()
        {
            if (InputRole == InputRoles.Insert)
            {
                // Clearing in insert mode leaves the motive selection in place.
                ClearFields();
                htbManufactureGroupNumber.Focus();
            }
            else
            {
                // In edit mode the fields are reloaded from the stored record, discarding unsaved
                // changes.
                LoadFields();
                btCancel.Focus();
            }
        }

        /// <summary>
        /// Valida os campos e se necessário altera e salva as alterações
        /// caso estiver em modo de inserção, salva e limpa os campos.
        /// </summary>
        protected override bool OnConfirmClicked()
        {
            //Valida os campos
            if (ValidatingFields())
            {
                //Carrega a data na ComboBox            
                InsertDateOnTop(htbLostDate, Convert.ToDateTime(htbLostDate.Text));

                //Insere/edita o registro
                switch (InputRole)
                {
                    case InputRoles.Edit:
                        UpdateData();
                        break;
                    case InputRoles.Insert:
                        InsertData();
                        // Fields are cleared only after insert; after an edit the screen keeps the
                        // values just saved.
                        ClearFields();                        
                        htbProduct.Focus();
                        break;
                }                

                return true;
            }

            return false;
        }

        /// <summary>
        /// Monta o objeto de entrada
        /// </summary>
        private void InsertData()
        {                                            
            //Insere os dados na tabela
            long lngLostID = InsertLost(htbLostDate.Text);            
            long lngManufactureGroupID = InsertManufactureGroup();
            InsertRelLostManufactureGroup(lngManufactureGroupID, lngLostID);

            //Atualiza a tabela que está sendo exibida
            RefreshTable();
        }

        /// <summary>
        /// Monta o objeto de alteração
        /// </summary>
        private void UpdateData()
        {
            //Insere os dados na tabela
            long lngLostID = InsertLost(htbLostDate.Text);
            long lngManufactureGroupID = InsertManufactureGroup();
            // The existing link record is updated in place rather than inserted, so the loss keeps
            // its identity.
            UpdateRelLostManufactureGroup(lngManufactureGroupID, lngLostID);

            //Atualiza a tabela que está sendo exibida
            RefreshRow(InputDataRow);
        }

        /// <summary>
        /// Insere um novo lote em Manufacture_group
        /// ou atualiza PROD_LENGTH de um lote existente.
        /// </summary>
        /// <returns>Código do lote que foi inserido/atualizado.</returns>
        private long InsertManufactureGroup()
        {            
            long intReturnID = 0;

            // The block flag is computed once here and gates every stock change below, so a loss
            // dated before the last inventory is recorded without touching any batch quantity.
            bool blnBlockLengthUpdate = GetBlockLengthUpdateStatus(Convert.ToDateTime(htbLostDate.Text));

            //Carrega a tabela movimentações
            Caldazo.Psicotropicos.Lib.DataObjects.ManufactureGroup objManufactureGroup = null;

            //Caso esteja na tela de alteração de um item antigo reparar a quantidade que foi retirada no item alterado
            if (InputRole == InputRoles.Edit)
            {                
                //Carrega o lote selecionado anteriormente
                objManufactureGroup = new Caldazo.Psicotropicos.Lib.DataObjects.ManufactureGroup(mobjRelLostManufactureGroup.ManufactureGroupId);

                if (!blnBlockLengthUpdate)
                {
                    // On edit, the quantity previously taken by this loss is returned to the old
                    // batch first; the new quantity is then subtracted from the selected batch.
                    // When old and new batch are the same, both updates hit one batch, e.g. stock
                    // 8, old loss 2, new loss 5: 8 + 2 = 10, then 10 - 5 = 5.
                    objManufactureGroup.ProductLength += mobjRelLostManufactureGroup.ProductLength;
                }

                //Atualiza a quantidade no lote selecionado anteriormente
                objManufactureGroup.Update();
            }            

            // A selected value means the typed number matched an existing batch; otherwise the
            // text is treated as a new batch number and a batch row is created for it.
            if (htbManufactureGroupNumber.SelectedValue != null)
            {                
                intReturnID = Convert.ToInt64(htbManufactureGroupNumber.SelectedValue);

                //Carrega o lote
                objManufactureGroup = new Caldazo.Psicotropicos.Lib.DataObjects.ManufactureGroup(intReturnID);

                if (!blnBlockLengthUpdate)
                {
                    objManufactureGroup.ProductLength = objManufactureGroup.ProductLength - Convert.ToDecimal(htbLength.Text);
                }

                //Atualiza a quantidade
                objManufactureGroup.Update();
            }
            else
            {
                //Monta o lote
                objManufactureGroup = new Caldazo.Psicotropicos.Lib.DataObjects.ManufactureGroup();
                
                //Guarda dados do lote se ele não existir
                objManufactureGroup.Number = htbManufactureGroupNumber.Text;

                //Carrega os dados novamente
                HyperTextItem objTmpItemAux = htbProduct.SelectedItem;

                // Without a selected product item the new batch is inserted without a ProductId.
                if (objTmpItemAux != null)
                {
                    objManufactureGroup.ProductId = Convert.ToInt64(objTmpItemAux.Tag);
                }
                if(!blnBlockLengthUpdate)
                {
                    // A new batch starts with negative stock equal to the loss, e.g. a loss of 3
                    // gives ProductLength -3, since it has no recorded receipt yet.
                    objManufactureGroup.ProductLength = (-1) * Convert.ToDecimal(htbLength.Text);                    
                }

                //Insere o lote
                objManufactureGroup.Insert();

                intReturnID = objManufactureGroup.Id;
            }

            return intReturnID;
        }

        /// <summary>
        /// Monta o objeto que liga o lote com a perda.
        /// </summary>
        private void InsertRelLostManufactureGroup(long lngManufactureGroupID, long lngLostID)
        {
            RelLostManufactureGroup objRelLostManufactureGroup = new RelLostManufactureGroup();

            objRelLostManufactureGroup.ManufactureGroupId = lngManufactureGroupID;
            objRelLostManufactureGroup.LostId =  lngLostID;
            objRelLostManufactureGroup.ProductLength = Convert.ToDecimal(htbLength.Text);
            SetMeasureType(objRelLostManufactureGroup, lngManufactureGroupID);
            // ValidatingFields ensures a motive item is selected before this point.
            objRelLostManufactureGroup.Motive = Convert.ToInt16(htbMotive.SelectedItem.Tag);

            objRelLostManufactureGroup.Insert();
        }

        /// <summary>
        /// Monta o objeto que liga o lote com a perda que está sendo editado.
        /// </summary>
        private void UpdateRelLostManufactureGroup(long lngManufactureGroupID, long lngLostID)
        {
            mobjRelLostManufactureGroup.ManufactureGroupId = lngManufactureGroupID;
            mobjRelLostManufactureGroup.LostId = lngLostID;
            mobjRelLostManufactureGroup.ProductLength = Convert.ToDecimal(htbLength.Text);
            SetMeasureType(mobjRelLostManufactureGroup, lngManufactureGroupID);
            mobjRelLostManufactureGroup.Motive = Convert.ToInt16(htbMotive.SelectedItem.Tag);

            mobjRelLostManufactureGroup.Update();
        }
        
        private bool ValidatingDate()
        {
            try
            {
                return true;
            }
            catch 
            {
                return false;
            }
        }
        
        /// <summary>
        /// Monta o objeto da perda.
        /// </summary>
        /// <returns>Código da perda que foi inserida/alterada.</returns>
        private long InsertLost(string strLostDate)
        {
            try
            {
                DateTime dtLostDate = Convert.ToDateTime(strLostDate);            

                //Verifica se já tem uma data para a perda igual a que está tentando inserir
                Lost objLost = Lost.GetFromDate(dtLostDate);

                // Reusing the existing row keeps at most one Lost record per date from this
                // screen.
                if (objLost != null)
                {
                    return objLost.Id;
                }
                else
                {
                    //Cria uma nova data de perda e insere o dados na tabela
                    objLost = new Lost();

                    objLost.LostDate = dtLostDate;

                    objLost.Insert();

                    return objLost.Id;
                }
            }
            catch (Exception objException)
            {
                // Rethrowing the caught object this way resets its stack trace to this method.
                throw objException;
            }
        }

        /// <summary>
        /// Limpa os campos.
        /// </summary>
        private void ClearFields()
        {
            htbManufactureGroupNumber.Clear();
            htbProduct.Clear();
            htbLength.Clear();
            htbLostDate.Clear();
        }

        /// <summary>
        /// Adiciona uma data em um objeto HTBox.
        /// </summary>
        /// <param name="objHyperTextBox"></param>
        /// <param name="dtDate"></param>
        private void InsertDateOnTop(HyperTextBox objHyperTextBox, DateTime dtDate)
        {            
            //Salva o valor que contém dentro do combobox            
            string strCurrentText = objHyperTextBox.Text;

            //Carrega a data na ComboBox            
            objHyperTextBox.Text = dtDate.ToString("dd/MM/yy");

            //Verifica se a data já não existe na combobox e remove
            HyperTextItem objTmpHyperTextItem = objHyperTextBox.SelectedItem;
            // Removing the matching item first keeps a date from appearing twice in the list.
            if (objTmpHyperTextItem != null)
            {
                objHyperTextBox.Items.Remove(objTmpHyperTextItem);
            }

            objHyperTextBox.Items.Insert(0, new HyperTextItem(dtDate.ToString("dd/MM/yy")));

            //Joga o valor anterior que estava dentro do combobox
            objHyperTextBox.Text = strCurrentText;
        }

        /// <summary>
        /// Verifica se os componentes estão devidamente preenchidos.
        /// </summary>
        private bool ValidatingFields()
        {
            //Invisibiliza a mensagem de erro
            HideMessage();

            //Verifica se colocou o lote
            if (ErrorOnTextEmpty(htbManufactureGroupNumber, true, true, "É necessario informar o lote do medicamento."))
                return false;

            //Verifica se selecionou o medicamento
            if (ErrorOnTextEmpty(htbProduct, true, true, "É necessario informar o medicamento."))
                return false;

            //Verifica se selecionou o motivo
            if (ErrorOnTextEmpty(htbMotive, true, true, "É necessario informar o motivo da perda."))
                return false;

            if (htbMotive.SelectedItem == null)
            {
                ShowMessage(MessageTypes.Error, "É necessario informar o motivo da perda.");
                htbMotive.Focus();
                return false;
            }

            //Verifica se colocou a quantidade
            if (ErrorOnTextEmpty(htbLength, true, true, "É necessario informar a quantidade."))
                return false;

            decimal decLength;
            if (ErrorOnCondition(!decimal.TryParse(htbLength.Text, out decLength), htbLength, true, "É necessario informar a quantidade."))
                return false;

            //Verifica se a data de perda é válida
            if (htbLostDate.Text != "  /  /")
            {
                string strErrorMessage = "A data da perda não é válida.";

                bool blnValidatingDate = IsDate(htbLostDate.Text, strErrorMessage);
                if (!blnValidatingDate)
                {
                    htbLostDate.Focus();
                    return false;
                }
            }
            else
            {
                ShowMessage(MessageTypes.Error, "Preencha uma data para a perda");
                htbLostDate.Focus();
                return false;
            }

            // The stock checks and the movement date check run only when the date is not before
            // the last inventory; retroactive losses skip them entirely.
            if (!GetBlockLengthUpdateStatus(Convert.ToDateTime(htbLostDate.Text)))
            {
                //Carrega o lote a ser trabalhado
                Caldazo.Psicotropicos.Lib.DataObjects.ManufactureGroup objManufactureGroup;
                // An unselected batch gives SelectedValue null, which Convert turns into id 0.
                objManufactureGroup = new Caldazo.Psicotropicos.Lib.DataObjects.ManufactureGroup(Convert.ToInt64(htbManufactureGroupNumber.SelectedValue));

                //Verifica se a quantidade informada é superior a do lote selecionado//Tela de inserção			
                if (decLength > objManufactureGroup.ProductLength && InputRole == InputRoles.Insert)
                {
                    ShowMessage(MessageTypes.Error, string.Format("A quantidade disponível no lote é apenas {0}", objManufactureGroup.ProductLength));
                    htbLength.Focus();
                    return false;
                }

                //Tela de edição
                if (InputRole == InputRoles.Edit)
                {
                    // When editing within the same batch, the quantity this loss already took
                    // counts as available, e.g. stock 4 plus previous loss 3 allows up to 7.
                    if (mobjRelLostManufactureGroup.ManufactureGroupId == Convert.ToInt64(htbManufactureGroupNumber.SelectedValue))
                    {
                        // Verifica se quantidade atual + quantidade disponível é superior a que está sendo informada
                        if (decLength > (objManufactureGroup.ProductLength + mobjRelLostManufactureGroup.ProductLength))
                        {
                            ShowMessage(MessageTypes.Error, string.Format("A quantidade disponível no lote é apenas {0}", objManufactureGroup.ProductLength + mobjRelLostManufactureGroup.ProductLength));
                            htbLength.Focus();
                            return false;
                        }
                    }
                    else
                    {
                        // Verifica se quantidade atual + quantidade disponível é superior a que está sendo informada                    
                        if (decLength > (objManufactureGroup.ProductLength))
                        {
                            ShowMessage(MessageTypes.Error, string.Format("A quantidade disponível no lote é apenas {0}", objManufactureGroup.ProductLength));
                            htbLength.Focus();
                            return false;
                        }
                    }
                }                

                //Carrega a tabela movimentações
                DateTime dtmMovementDate = Convert.ToDateTime(htbLostDate.Text);

                //Verificas se a data é válida
                if (!ValidateMovimentationDate(dtmMovementDate))
                {
                    htbLostDate.Focus();
                    return false;
                }
            }

            return true;            
        }

        /// <summary>
        /// Retorna se a data digitada é válida
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        private bool IsDate(string input,string strErro)
        {
            bool blnIsDate =  CaldazoUtils.IsDate(input);
            
            if (blnIsDate == false)
            {
                ShowMessage(MessageTypes.Error, strErro);
            }

            return blnIsDate;
        }

        /// <summary>
        /// Carrega os lotes do produto.
        /// </summary>
        private void LoadManufactureGroups()
        {
            long lngProductId = 0;

            if (htbProduct.SelectedValue != null)
            {
                lngProductId = Convert.ToInt64(htbProduct.SelectedValue);
            }

            // With no product selected the id is 0, so the list offers only batches for product 0,
            // which matches none unless such a row exists.
            htbManufactureGroupNumber.QuerySQL = string.Format("select m.id,m.number from manufacture_group m where m.prod_length>0 and m.product_id={0}", lngProductId);
        }

        #endregion

        #region "Eventos Auxiliares"

        /// <summary>
        /// Evento disparado quando um item que não está na coleção é selecionado.
        /// </summary>
        /// <param name="sender">htbManufactureGroupNumber</param>
        /// <param name="e">Evento</param>
        private void htbManufactureGroupNumber_ItemNotInCollection(object sender, EventArgs e)
        {
            
            // Raised when the typed batch is not in the list; the message is shown but the typed
            // number is still accepted and treated as a new batch on save.
            ShowMessage(MessageTypes.Error, "Não existem nenhum lote com quantidade disponivel desse medicamento");            
        }

        /// <summary>
        /// Carrega os NUMBER que estão relacionados com o medicamento.
        /// </summary>
        /// <param name="sender">htbProduct</param>
        /// <param name="e">Evento</param>
        private void htbProduct_SelectionChanged(object sender, EventArgs e)
        {            
            //Seta os NUMBER relacionados com o produto e o número que está dentro do lote
            LoadManufactureGroups();
        }

        /// <summary>
        /// Mostra dialog com quantidade disponível.
        /// </summary>
        /// <param name="sender">htbLength</param>
        /// <param name="e">Argumentos</param>
        private void htbLength_Enter(object sender, EventArgs e)
        {
            //Mostra a quantidade disponível            
            ShowProductLength();
        }

        /// <summary>
        /// Mostra a quantidade disponível em estoque.
        /// </summary>
        private void ShowProductLength()
        {
            // Mostra a quantidade disponível em estoque
            Caldazo.Psicotropicos.Lib.DataObjects.ManufactureGroup objManufactureGroup;
            // Same null-to-0 conversion as in validation; id 0 is expected to yield no batch, so
            // no message is shown.
            objManufactureGroup = new Caldazo.Psicotropicos.Lib.DataObjects.ManufactureGroup(Convert.ToInt64(htbManufactureGroupNumber.SelectedValue));

            if (objManufactureGroup.Id > 0)
            {
                if (InputRole == InputRoles.Insert)
                {

                    // In insert mode the plain stock is shown; in edit mode the loss's own earlier
                    // quantity is added back when the batch is unchanged.
                    ShowMessage(MessageTypes.Info, string.Format("A quantidade disponível no lote é {0}", objManufactureGroup.ProductLength));
                }

                if (InputRole == InputRoles.Edit)
                {
                    if (mobjRelLostManufactureGroup.ManufactureGroupId == Convert.ToInt64(htbManufactureGroupNumber.SelectedValue))
                    {
                        ShowMessage(MessageTypes.Info, string.Format("A quantidade disponível no lote é {0}", objManufactureGroup.ProductLength + mobjRelLostManufactureGroup.ProductLength));
                    }
                    else
                    {
                        ShowMessage(MessageTypes.Info, string.Format("A quantidade disponível no lote é {0}", objManufactureGroup.ProductLength));
                    }
                }
            }
        }

        /// <summary>
        /// Verifica se a data informada, esta dentro de um período de inventario.
        /// </summary>
        /// <param name="sender">htbLostDate</param>
        /// <param name="e">Argumentos</param>
        private void htbLostDate_Leave(object sender, EventArgs e)
        {
            //Verifica se a data é válida
            try
            {
                //Verifica se a data informada se refere a um dia em que a contabilizacao é desconsiderada
                if (GetBlockLengthUpdateStatus(Convert.ToDateTime(htbLostDate.Text)))
                {
                    ShowMessage(MessageTypes.Warning, "Atenção, lançamentos com datas retroativas ao inventário não são contabilizados no estoque, nem enviados a ANVISA");
                }
            }
            catch { }
        }
        #endregion
    }
}
