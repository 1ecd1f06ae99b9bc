using Caldazo.Psicotropicos.Lib.DataObjects;
using TalnoZa;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System;

namespace WinApp.Sections.Inputs
{
    public partial class InventoryChemistryInputControl : InputControl
    {
        #region - Fields -

        private RelInventoryManufactureGroup mobjRelInventoryManufactureGroup;

        #endregion

        #region - Constructors -

        public InventoryChemistryInputControl()
        {
            InitializeComponent();
            LoadHyperTextBoxMeasureType();
        }

        #endregion

        #region - Methods -

        protected override bool OnConfirmClicked()
        {
            switch (InputRole)
            {
                case InputRoles.Edit:

                    if (ValidateFields())
                    {
                        mobjRelInventoryManufactureGroup.ManufactureGroupId = InsertManufactureGroup();
                        mobjRelInventoryManufactureGroup.ProductLength = System.Convert.ToDecimal(htbLength.Text);
                        mobjRelInventoryManufactureGroup.MeasureType = System.Convert.ToInt16(htbMeasureType.SelectedItem.Tag);
                        mobjRelInventoryManufactureGroup.SupplierID = System.Convert.ToInt64(htbSupplier.SelectedValue);
                        mobjRelInventoryManufactureGroup.Update();
                        RefreshTable();
                        HideMessage();
                        htbSupplier.Focus();
                        return true;
                    }

                    break;

                case InputRoles.Insert:

                    if (ValidateFields())
                    {
                        Inventory inventory                      = new Inventory();
                        RelInventoryManufactureGroup manufactureGroup = new RelInventoryManufactureGroup();
                        long inventoryOpenedId                   = Inventory.SelectInventoryOpened();

                        if (inventoryOpenedId == 0)
                        {
                            inventory.InventoryDate = System.DateTime.Now.Date;
                            inventory.Confirmed     = 0;
                            inventory.Insert();
                            inventoryOpenedId = inventory.Id;
                        }

                        manufactureGroup.InventoryId          = inventoryOpenedId;
                        manufactureGroup.ManufactureGroupId   = InsertManufactureGroup();
                        manufactureGroup.ProductLength        = System.Convert.ToDecimal(htbLength.Text);
                        manufactureGroup.MeasureType          = System.Convert.ToInt16(htbMeasureType.SelectedItem.Tag);
                        manufactureGroup.SupplierID           = System.Convert.ToInt64(htbSupplier.SelectedValue);
                        manufactureGroup.Insert();
                        RefreshTable();
                        ClearFields();
                        HideMessage();
                        htbProduct.Focus();
                        return true;
                    }

                    break;
            }

            return false;
        }

        private long InsertManufactureGroup()
        {
            long idManufactureGroup = 0;

            if (htbManufactureGroup.SelectedValue != null)
            {
                idManufactureGroup = System.Convert.ToInt64(htbManufactureGroup.SelectedValue);
            }
            else
            {
                ManufactureGroupChemistry manufactureGroup = new ManufactureGroupChemistry();
                manufactureGroup.Number              = htbManufactureGroup.Text;
                manufactureGroup.ProductId           = InsertProduct();
                manufactureGroup.MeasureType         = (int)System.Convert.ToInt16(htbMeasureType.SelectedItem.Tag);
                manufactureGroup.SupplierID          = System.Convert.ToInt64(htbSupplier.SelectedValue);
                manufactureGroup.ProductLength       = 0m;
                manufactureGroup.Insert();
                idManufactureGroup = manufactureGroup.Id;
            }

            return idManufactureGroup;
        }

        private long InsertProduct()
        {
            long idProduct = 0;

            if ((object)htbProduct.SelectedValue != null)
            {
                idProduct = System.Convert.ToInt64(htbProduct.SelectedValue);
            }

            else
            {
                Product product = new Product();
                product.Name         = htbProduct.Text;
                product.ManufactureID= InsertManufacture();
                int codeDCB          = System.Convert.ToInt32(htbCodeDCB.Text);
                string codeDCBString = String.Format("{0:d5}", codeDCB);
                product.CodeDCB      = codeDCBString;
                product.ProductType  = 1;
                product.Insert();
                idProduct = product.Id;
            }

            return idProduct;
        }

        private long InsertManufacture()
        {
            long idManufacture = 0;

            if (htbManufacture.SelectedValue != null)
            {
                idManufacture = System.Convert.ToInt64(htbManufacture.SelectedValue);
            }
            else
            {
                Manufacture manufacture = new Manufacture();
                manufacture.Name = htbManufacture.Text;
                manufacture.Insert();
                idManufacture = manufacture.Id;
            }

            return idManufacture;
        }

        private void ShowManufacture()
        {
            if (htbProduct.SelectedValue != null)
            {
                Manufacture manufacture = Manufacture.GetFromProduct(System.Convert.ToInt64(htbProduct.SelectedValue));
                htbManufacture.Text                   = manufacture.Name;
                htbCodeDCB.Text                       = manufacture.CodeDCB;
                htbManufacture.ReadOnly               = true;
                htbCodeDCB.ReadOnly                   = true;
            }
            else
            {
                htbManufacture.Text                   = "";
                htbManufacture.ReadOnly               = false;
                htbCodeDCB.Text                       = "";
                htbCodeDCB.ReadOnly                   = false;
            }
        }

        private void UpdateManufactureGroupQuery()
        {
            htbManufactureGroup.Clear();
            long idSupplier    = 0;
            long idMeasureType = 0;
            long idProduct     = 0;

            if (htbMeasureType.SelectedItem != null)
                idMeasureType = System.Convert.ToInt16(htbMeasureType.SelectedItem.Tag);

            if (htbSupplier.SelectedValue != null)
                idSupplier = System.Convert.ToInt64(htbSupplier.SelectedValue);

            if (htbProduct.SelectedValue != null)
                idProduct = System.Convert.ToInt64(htbProduct.SelectedValue);

            System.Text.StringBuilder query = new System.Text.StringBuilder();
            query.Append(" select m.id,m.number ");
            query.Append(" from manufacture_group m inner join product p on p.id=m.product_id ");
            query.Append(" inner join manufacture_group_chemistry mgc on mgc.manufacture_group_id=m.id ");
            query.Append(" where p.product_type=1 and mgc.measure_type=").Append(idMeasureType);
            query.Append(" and mgc.supplier_company_id=").Append(idSupplier);
            query.Append(" and m.product_id=").Append(idProduct);
            htbManufactureGroup.QuerySQL = query.ToString();
        }

        #endregion

        #region - Overriden -

        protected override void LoadFields()
        {
            base.LoadFields();

            mobjRelInventoryManufactureGroup = new RelInventoryManufactureGroup(System.Convert.ToInt64(InputDataRow["ID"]));

            long manufactureGroupIdInventory     = System.Convert.ToInt64(InputDataRow["id"]);

            DataObjectRow row                    = RelInventoryManufactureGroup.SelectChemistry(manufactureGroupIdInventory);
            htbProduct.Text                      = row["product_name"].ToString();

            if (row["supplier_name"] != DBNull.Value)
            {
                htbSupplier.Text                 = row["supplier_name"].ToString();
            }
            else
            {
                htbSupplier.Clear();
            }

            htbMeasureType.Text        = Constants.MEASURE_TYPES_CONST.GetNameByValue(row["measure_type"]);
            UpdateManufactureGroupQuery();
            htbManufactureGroup.Text   = row["NUMBER"].ToString();
            htbLength.Text             = row["prod_length"].ToString();

        }

        private bool ValidateFields()
        {
            HideMessage();

            if (ErrorOnTextEmpty(htbSupplier, true, true, "É necessário preencher o campo Fornecedor."))
            {
                return false;
            }

            if (ErrorOnTextEmpty(htbMeasureType, true, true, "É necessário preencher o campo Medida."))
            {
                return false;
            }

            if (ErrorOnTextEmpty(htbManufactureGroup, true, true, "É necessário preencher o campo Lote."))
            {
                return false;
            }

            if (ErrorOnTextEmpty(htbLength, true, true, "É necessário preencher o campo Quantidade."))
            {
                return false;
            }

            decimal decLength;
            if (ErrorOnCondition(!decimal.TryParse(htbLength.Text, out decLength), htbLength, true, "O campo Quantidade não está preenchido corretamente."))
            {
                return false;
            }

            if (ErrorOnTextEmpty(htbProduct, true, true, "É necessário preencher o campo Insumo."))
            {
                return false;
            }

            if (ErrorOnTextEmpty(htbCodeDCB, true, true, "É necessário preencher o campo Código DCB."))
            {
                return false;
            }

            if (ErrorOnTextEmpty(htbManufacture, true, true, "É necessário preencher o campo Fabricante."))
            {
                return false;
            }

            if (InputRole == InputRoles.Insert)
            {
                if (htbCodeDCB.ReadOnly == false)
                {
                    int intCodeDCB;
                    if (ErrorOnCondition(!int.TryParse(htbCodeDCB.Text, out intCodeDCB), htbCodeDCB, true, "O campo Código DCB não está preenchido corretamente."))
                    {
                        return false;
                    }
                    var strCodeDCB = String.Format("{0:d5}", (intCodeDCB));

                    if (Product.SelectByCodeDCB(strCodeDCB) != null)
                    {
                        ShowMessage(MessageTypes.Error, "Insumo já cadastrado." +
                                                        "Selecione novamente o insumo pela lista de insumos");
                        return false;
                    }
                }
            }

            Inventory inventory           = new Inventory();
            long lngId                    = Inventory.SelectInventoryOpened();

            if (lngId == 0)
            {
                ShowMessage(MessageTypes.Error, "Não há inventário aberto. Clique em novo inventário antes de começar a registrar os itens.");
                return false;
            }

            return true;
        }

        private void LoadHyperTextBoxMeasureType()
        {

            htbMeasureType.Items.Clear();

            foreach (object item in Constants.MEASURE_TYPES_CONST.Values)
            {
                htbMeasureType.Items.Add(new HyperTextItem(Constants.MEASURE_TYPES_CONST.GetNameByValue(item),item.ToString()));
            }

        }

        private void ClearFields()
        {
            htbSupplier.Text = htbMeasureType.Text = htbManufactureGroup.Text = htbLength.Text = htbProduct.Text = htbCodeDCB.Text = htbManufacture.Text = string.Empty;
            htbSupplier.ReadOnly = htbMeasureType.ReadOnly = htbManufactureGroup.ReadOnly = htbLength.ReadOnly = htbProduct.ReadOnly = htbCodeDCB.ReadOnly = htbManufacture.ReadOnly =false;
        }
        #endregion

        #region - Events -

        private void htbProduct_SelectionChanged(object sender, EventArgs e)
        {
            ShowManufacture();
            UpdateManufactureGroupQuery();
        }

        private void htbMeasureType_Enter(object sender, EventArgs e)
        {
            UpdateManufactureGroupQuery();
        }

        private void htbSupplier_SelectionChanged(object sender, EventArgs e)
        {
            UpdateManufactureGroupQuery();
        }

        private void htbMeasureType_SelectionChanged(object sender, EventArgs e)
        {
            UpdateManufactureGroupQuery();
        }

        private void htbSupplier_ItemNotInCollection(object sender, EventArgs e)
        {
            ShowMessage(MessageTypes.Error, "O Fornecedor "+"''"+htbSupplier.Text +"''" + " não está cadastrado.");
        }

        private void htbMeasureType_ItemNotInCollection(object sender, EventArgs e)
        {
            ShowMessage(MessageTypes.Error, "A medida "+"''"+htbMeasureType.Text +"''" +" não é válida.");
        }

        private void htbManufactureGroup_ItemNotInCollection(object sender, EventArgs e)
        {
            ShowMessage(MessageTypes.Warning, "Novo lote será cadastrado.");
        }

        private void htbProduct_ItemNotInCollection(object sender, EventArgs e)
        {
            ShowMessage(MessageTypes.Warning, "Novo insumo será cadastrado.");
        }

        private void htbManufacture_ItemNotInCollection(object sender, EventArgs e)
        {
            ShowMessage(MessageTypes.Warning, "Novo fabricante será cadastrado.");
        }
        #endregion

        private void htbSupplier_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }
    }
}
