/*
 * Records medicine counts for an inventory. The user picks a product, a lot (manufacture group)
 * and a quantity, and the control saves them as an inventory-lot link for the open inventory.
 * Choosing a product narrows the lot query to that product and loads its active ingredient.
 * Choosing an ingredient fills the list field from the product stored under that code. On confirm,
 * the ingredient code and list the user picked are written back first, then the lot is reused or
 * created, and then the link row is updated or inserted. The link label opens a dialog whose data
 * finds or creates a product and its manufacturer.
 */
namespace WinApp.Sections.Inputs
{
    using Anvisa;
    using Caldazo.Psicotropicos.Lib.DataObjects;
    using Bridevan.Biblioteca.DatabaseLib.DataObject;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Builds on InputControl, using its pnlUserArea, pnlButtons, msgCtrl, InputDataRow, InputRole,
    /// RefreshTable and message helpers.
    /// </summary>
    public class InventoryMedicineInputControl : InputControl
    {
        private IContainer components;
        private Label label5;
        private TalnoZa.HyperTextBox htbList;
        private TalnoZa.Data.TextBox.QueryHyperTextBox htbCodeDCB;
        private Label label4;
        private LinkLabel lnkGetMedicineInfo;
        private TalnoZa.Data.TextBox.QueryHyperTextBox htbManufactureGroupNumber;
        private TalnoZa.HyperTextBox htbLength;
        private TalnoZa.Data.TextBox.DataHyperTextBox htbProduct;
        private Label label15;
        private Label label14;
        private Label label16;
        /// <summary>
        /// Link row for the record being edited. LoadFields creates it from the input row's ID, and
        /// only the Edit branch of OnConfirmClicked uses it, so confirming an edit depends on
        /// LoadFields having run first.
        /// </summary>
        private RelInventoryManufactureGroup mobjRelInventoryManufactureGroup;

        /// <summary>
        /// LoadLists must come after InitializeComponent, because it adds items to htbList, which
        /// only exists once InitializeComponent has created it.
        /// </summary>
        public InventoryMedicineInputControl()
        {
            InitializeComponent();
            LoadLists();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The starting lot query filters on product_id=0. LoadManufactureGroups swaps it for the
        /// selected product's query each time the product selection changes.
        /// </summary>
        private void InitializeComponent()
        {
            this.label5 = new Label();
            this.htbList = new TalnoZa.HyperTextBox();
            this.htbCodeDCB = new TalnoZa.Data.TextBox.QueryHyperTextBox();
            this.label4 = new Label();
            this.lnkGetMedicineInfo = new LinkLabel();
            this.htbManufactureGroupNumber = new TalnoZa.Data.TextBox.QueryHyperTextBox();
            this.htbLength = new TalnoZa.HyperTextBox();
            this.htbProduct = new TalnoZa.Data.TextBox.DataHyperTextBox();
            this.label15 = new Label();
            this.label14 = new Label();
            this.label16 = new Label();
            this.pnlUserArea.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlUserArea
            // 
            this.pnlUserArea.Controls.Add(this.label5);
            this.pnlUserArea.Controls.Add(this.htbList);
            this.pnlUserArea.Controls.Add(this.htbCodeDCB);
            this.pnlUserArea.Controls.Add(this.label4);
            this.pnlUserArea.Controls.Add(this.lnkGetMedicineInfo);
            this.pnlUserArea.Controls.Add(this.htbManufactureGroupNumber);
            this.pnlUserArea.Controls.Add(this.htbLength);
            this.pnlUserArea.Controls.Add(this.htbProduct);
            this.pnlUserArea.Controls.Add(this.label15);
            this.pnlUserArea.Controls.Add(this.label14);
            this.pnlUserArea.Controls.Add(this.label16);
            this.pnlUserArea.Size = new Size(625, 152);
            this.pnlUserArea.Controls.SetChildIndex(this.pnlButtons, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label16, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label14, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label15, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbProduct, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbLength, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbManufactureGroupNumber, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.lnkGetMedicineInfo, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label4, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbCodeDCB, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbList, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label5, 0);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Location = new Point(0, 95);
            this.pnlButtons.Size = new Size(625, 57);
            // 
            // msgCtrl
            // 
            this.msgCtrl.Location = new Point(0, 124);
            this.msgCtrl.Size = new Size(625, 28);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(299, 48);
            this.label5.Name = "label5";
            this.label5.Size = new Size(29, 13);
            this.label5.TabIndex = 111;
            this.label5.Text = "Lista";
            // 
            // htbList
            // 
            this.htbList.Blocked = true;
            this.htbList.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbList.IsDigits = false;
            this.htbList.IsDropDown = true;
            this.htbList.Location = new Point(302, 64);
            this.htbList.MaxTextLength = int.MaxValue;
            this.htbList.Name = "htbList";
            this.htbList.SelectedItem = null;
            this.htbList.ShowPopDown = true;
            this.htbList.Size = new Size(106, 20);
            this.htbList.TabIndex = 2;
            // 
            // htbCodeDCB
            // 
            this.htbCodeDCB.Blocked = true;
            this.htbCodeDCB.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
            this.htbCodeDCB.DataFieldText = "NAME";
            this.htbCodeDCB.DataFieldValue = "CODE_DCB";
            this.htbCodeDCB.IsDigits = false;
            this.htbCodeDCB.IsDropDown = true;
            this.htbCodeDCB.Limit = 20;
            this.htbCodeDCB.Location = new Point(20, 64);
            this.htbCodeDCB.MaxTextLength = int.MaxValue;
            this.htbCodeDCB.Name = "htbCodeDCB";
            this.htbCodeDCB.QuerySQL = "SELECT * FROM product WHERE product_type=1";
            this.htbCodeDCB.SelectedItem = null;
            this.htbCodeDCB.ShowPopDown = true;
            this.htbCodeDCB.Size = new Size(276, 20);
            this.htbCodeDCB.TabIndex = 1;
            this.htbCodeDCB.SelectionChanged += new EventHandler(this.htbCodeDCB_SelectionChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(17, 48);
            this.label4.Name = "label4";
            this.label4.Size = new Size(74, 13);
            this.label4.TabIndex = 110;
            this.label4.Text = "Principio Ativo";
            // 
            // lnkGetMedicineInfo
            // 
            this.lnkGetMedicineInfo.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lnkGetMedicineInfo.LinkArea = new LinkArea(31, 11);
            this.lnkGetMedicineInfo.Location = new Point(375, 10);
            this.lnkGetMedicineInfo.Name = "lnkGetMedicineInfo";
            this.lnkGetMedicineInfo.Size = new Size(246, 14);
            this.lnkGetMedicineInfo.TabIndex = 109;
            this.lnkGetMedicineInfo.TabStop = true;
            this.lnkGetMedicineInfo.Text = "(Não encontrou o medicamento?, clique aqui)";
            this.lnkGetMedicineInfo.TextAlign = ContentAlignment.MiddleRight;
            this.lnkGetMedicineInfo.UseCompatibleTextRendering = true;
            this.lnkGetMedicineInfo.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkGetMedicineInfo_LinkClicked);
            // 
            // htbManufactureGroupNumber
            // 
            this.htbManufactureGroupNumber.Blocked = false;
            this.htbManufactureGroupNumber.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
            this.htbManufactureGroupNumber.DataFieldText = "m.NUMBER";
            this.htbManufactureGroupNumber.DataFieldValue = "m.id";
            this.htbManufactureGroupNumber.IsDigits = false;
            this.htbManufactureGroupNumber.IsDropDown = true;
            this.htbManufactureGroupNumber.Limit = 20;
            this.htbManufactureGroupNumber.Location = new Point(414, 64);
            this.htbManufactureGroupNumber.MaxTextLength = int.MaxValue;
            this.htbManufactureGroupNumber.Name = "htbManufactureGroupNumber";
            this.htbManufactureGroupNumber.QuerySQL = "select m.id,m.number from manufacture_group m inner join product p on p.id=m.product_id where m.product_id=0";
            this.htbManufactureGroupNumber.SelectedItem = null;
            this.htbManufactureGroupNumber.ShowPopDown = true;
            this.htbManufactureGroupNumber.Size = new Size(147, 20);
            this.htbManufactureGroupNumber.TabIndex = 3;
            // 
            // htbLength
            // 
            this.htbLength.Blocked = false;
            this.htbLength.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbLength.IsDigits = false;
            this.htbLength.IsDropDown = false;
            this.htbLength.Location = new Point(567, 64);
            this.htbLength.MaxTextLength = int.MaxValue;
            this.htbLength.Name = "htbLength";
            this.htbLength.SelectedItem = null;
            this.htbLength.ShowPopDown = false;
            this.htbLength.Size = new Size(53, 20);
            this.htbLength.TabIndex = 4;
            // 
            // htbProduct
            // 
            this.htbProduct.Blocked = true;
            this.htbProduct.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
            this.htbProduct.DataFieldText = "FULL_NAME";
            this.htbProduct.DataFieldValue = "PRODUCT_ID";
            this.htbProduct.DataTable = "VW_PROD_MEDICINE_MANUFACTURE";
            this.htbProduct.IsDigits = false;
            this.htbProduct.IsDropDown = true;
            this.htbProduct.Limit = 20;
            this.htbProduct.Location = new Point(20, 26);
            this.htbProduct.MaxTextLength = int.MaxValue;
            this.htbProduct.Name = "htbProduct";
            this.htbProduct.SelectedItem = null;
            this.htbProduct.ShowPopDown = true;
            this.htbProduct.Size = new Size(600, 20);
            this.htbProduct.TabIndex = 0;
            this.htbProduct.SelectionChanged += new EventHandler(this.htbProduct_SelectionChanged_1);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new Point(17, 10);
            this.label15.Name = "label15";
            this.label15.Size = new Size(71, 13);
            this.label15.TabIndex = 106;
            this.label15.Text = "Medicamento";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new Point(564, 48);
            this.label14.Name = "label14";
            this.label14.Size = new Size(30, 13);
            this.label14.TabIndex = 107;
            this.label14.Text = "Qtde";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new Point(411, 48);
            this.label16.Name = "label16";
            this.label16.Size = new Size(28, 13);
            this.label16.TabIndex = 105;
            this.label16.Text = "Lote";
            // 
            // InventoryMedicineInputControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.Name = "InventoryMedicineInputControl";
            this.ShowCancel = true;
            this.Size = new Size(625, 152);
            this.Load += new EventHandler(this.InventoryMedicineInputControl_Load);
            this.pnlUserArea.ResumeLayout(false);
            this.pnlUserArea.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Reads the link row again by the input row's id and copies quantity, product name and lot
        /// number into the boxes. Only their Text is set here.
        /// </summary>
        protected override void LoadFields()
        {
            base.LoadFields();

            this.mobjRelInventoryManufactureGroup = new RelInventoryManufactureGroup(Convert.ToInt64(this.InputDataRow["ID"]));

            DataObjectRow objRelInventoryManufactureGroup = RelInventoryManufactureGroup.Select(Convert.ToInt64(this.InputDataRow["id"]));
            htbLength.Text = objRelInventoryManufactureGroup["prod_length"].ToString();
            htbProduct.Text = objRelInventoryManufactureGroup["product_name"].ToString();
            htbManufactureGroupNumber.Text = objRelInventoryManufactureGroup["number"].ToString();

        }

        /// <summary>
        /// Runs the checks in order: lot, product and quantity filled, then quantity parsed as
        /// decimal, then an open inventory. It returns false at the first failure, which leaves
        /// that failure's message on screen.
        /// </summary>
        private bool ValidateFields()
        {
            base.HideMessage();

            if (base.ErrorOnTextEmpty(htbManufactureGroupNumber, true, true, "É necessário preencher o campo Lote."))
            {
                return false;
            }

            if (base.ErrorOnTextEmpty(htbProduct, true, true, "É necessário preencher o campo Medicamento."))
            {
                return false;
            }

            if (base.ErrorOnTextEmpty(htbLength, true, true, "É necessário preencher o campo Quantidade."))
            {
                return false;
            }

            decimal length;
            // decimal.TryParse uses the current culture, so "abc" fails here. The parsed value is
            // discarded, and OnConfirmClicked parses the text again with Convert.ToDecimal.
            if (base.ErrorOnCondition(!decimal.TryParse(htbLength.Text, out length), htbLength, true, "O campo Quantidade não está preenchido corretamente."))
            {
                return false;
            }

            var inventory = new Inventory();
            // An id of 0 means no inventory is open, and the entry is refused.
            var inventoryId = Inventory.SelectInventoryOpened();

            if (inventoryId == 0)
            {
                base.ShowMessage(InputControl.MessageTypes.Error, "Não há inventário aberto. Clique em novo inventário antes de começar a registrar os itens.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true only after a successful save. Roles other than Edit and Insert, and failed
        /// validation, end at the false return.
        /// </summary>
        protected override bool OnConfirmClicked()
        {
            switch (base.InputRole)
            {
                case InputControl.InputRoles.Edit:
                    {
                        if (this.ValidateFields())
                        {
                            // The product's ingredient code and list are saved before the lot is
                            // resolved. Edit keeps the field values after saving, while Insert
                            // clears them so the next item starts blank.
                            this.UpdateProductList();
                            mobjRelInventoryManufactureGroup.ManufactureGroupId = this.InsertManufactureGroup();
                            mobjRelInventoryManufactureGroup.ProductLength = Convert.ToDecimal(htbLength.Text);
                            mobjRelInventoryManufactureGroup.Update();
                            base.RefreshTable();
                            base.HideMessage();
                          
                            htbProduct.Focus();

                            return true;
                        }
                        break;
                    }
                case InputControl.InputRoles.Insert:
                    {
                        if (this.ValidateFields())
                        {
                            this.UpdateProductList();                            
                            var inventory = new Inventory();
                            var relInventoryManufactureGroup = new RelInventoryManufactureGroup();
                            var inventoryId = Inventory.SelectInventoryOpened();

                            if (inventoryId == 0)
                            {
                                inventory.InventoryDate = DateTime.Now.Date;
                                inventory.Confirmed = 0;
                                inventory.Insert();
                                inventoryId = inventory.Id;
                            }

                            relInventoryManufactureGroup.InventoryId = inventoryId;
                            relInventoryManufactureGroup.ManufactureGroupId = this.InsertManufactureGroup();
                            relInventoryManufactureGroup.ProductLength = Convert.ToDecimal(htbLength.Text);
                            // Every link created through this control gets measure type 3.
                            relInventoryManufactureGroup.MeasureType = 3;

                            relInventoryManufactureGroup.Insert();

                            base.RefreshTable();
                            this.ClearFields();
                            base.HideMessage();

                            htbProduct.Focus();

                            return true;
                        }
                        break;
                    }
            }
            return false;
        }

        /// <summary>
        /// Adds one item per value in LIST_TYPES_CONST, showing the value's name and carrying its
        /// string. UpdateProductList converts the selected item's Tag back to an int.
        /// </summary>
        private void LoadLists()
        {
            foreach (object value in Constants.LIST_TYPES_CONST.Values)
            {
                htbList.Items.Add(new TalnoZa.HyperTextItem(Constants.LIST_TYPES_CONST.GetNameByValue(value), value.ToString()));
            }
        }

        private void ClearFields()
        {
            htbProduct.Clear();
            htbManufactureGroupNumber.Clear();
            htbLength.Clear();
        }

        /// <summary>
        /// A lot picked from the drop-down reuses its m.id. Typed text creates a new lot instead:
        /// entering "L123" inserts a row numbered "L123" for the selected product with length 0. If
        /// no product is selected, Convert.ToInt64(null) gives 0 as the product id.
        /// </summary>
        private long InsertManufactureGroup()
        {
            long ret = 0;
            if (htbManufactureGroupNumber.SelectedValue != null) //Selecionado na lista
            {
                ret = Convert.ToInt64(htbManufactureGroupNumber.SelectedValue);
            }
            else
            {
                var objNewRow = new ManufactureGroup();
                objNewRow.Number = htbManufactureGroupNumber.Text;
                objNewRow.ProductId = Convert.ToInt64(htbProduct.SelectedValue);
                objNewRow.ProductLength = 0;
                objNewRow.Insert();
                ret = objNewRow.Id;
            }

            return ret;
        }

        /// <summary>
        /// Same pattern as InsertManufactureGroup, but an unlisted entry creates a Manufacture
        /// named after the lot box's text.
        /// </summary>
        private long InsertManufacture()
        {
            long ret = 0;
            if (htbManufactureGroupNumber.SelectedValue != null) //Selecionado na lista
            {
                ret = Convert.ToInt64(htbManufactureGroupNumber.SelectedValue);
            }
            else
            {
                var objNewRow = new Manufacture();
                objNewRow.Name = htbManufactureGroupNumber.Text;
                objNewRow.Insert();
                ret = objNewRow.Id;
            }

            return ret;
        }

        /// <summary>
        /// Shows the selected product's manufacturer name in the lot box. With no product selected,
        /// it clears that box and unlocks it.
        /// </summary>
        private void ShowManufacture()
        {
            if (htbProduct.SelectedValue != null)
            {
                Manufacture manufacture = Manufacture.GetFromProduct(Convert.ToInt64(htbProduct.SelectedValue));
                htbManufactureGroupNumber.Text = manufacture.Name;
            }
            else
            {
                htbManufactureGroupNumber.Text = "";
                htbManufactureGroupNumber.ReadOnly = false;
            }
        }

        /// <summary>
        /// A selected lot fills and locks the product box with the lot's product full name.
        /// Otherwise both boxes are cleared and unlocked.
        /// </summary>
        private void ShowProduct()
        {
            if (htbManufactureGroupNumber.SelectedValue != null)
            {
                var objViewProd = ViewProdMedicineManufacture.GetFromManufactureGroup(Convert.ToInt64(htbManufactureGroupNumber.SelectedValue));
                htbProduct.Text = objViewProd.FullName;
                htbProduct.ReadOnly = true;
            }
            else
            {
                htbProduct.Text = "";
                htbProduct.ReadOnly = false;
                htbManufactureGroupNumber.Text = "";
                htbManufactureGroupNumber.ReadOnly = false;

            }
        }
      

    
        /// <summary>
        /// Shows a warning in the base message area that saving will create a new lot.
        /// </summary>
        private void htbManufactureGroup_ItemNotInCollection(object sender, EventArgs e)
        {
            this.ShowMessage(InputControl.MessageTypes.Warning, "Novo lote será cadastrado.");
        }

        private void htbManufacture_ItemNotInCollection(object sender, EventArgs e)
        {
            this.ShowMessage(InputControl.MessageTypes.Warning, "Novo fabricante será cadastrado.");
        }

        private void htbProduct_ItemNotInCollection(object sender, EventArgs e)
        {
            this.ShowMessage(InputControl.MessageTypes.Warning, "Novo medicamento será cadastrado.");
        }

        private void htbManufactureGroup_SelectionChanged(object sender, EventArgs e)
        {

        }

        private void htbProduct_SelectionChanged(object sender, EventArgs e)
        {
            LoadManufactureGroups();
        }

        private void InventoryMedicineInputControl_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// productId stays 0 when nothing is selected, matching the designer's query. Product 42
        /// gives "... where m.product_id=42". Because productId is a long, only digits reach the
        /// SQL.
        /// </summary>
        private void LoadManufactureGroups()
        {
            long productId = 0;

            if (htbProduct.SelectedValue != null)
            {
                productId = Convert.ToInt64(htbProduct.SelectedValue);
            }

            htbManufactureGroupNumber.QuerySQL = string.Format("select m.id,m.number from manufacture_group m inner join product p on p.id=m.product_id where m.product_id={0}", productId);
        }

        private void htbCodeDCB_MaskInputRejected(object sender, MaskInputRejectedEventArgs e)
        {

        }

        /// <summary>
        /// The first block saves the chosen ingredient code onto the selected product, but only
        /// when htbCodeDCB is editable, which LoadChemistry allows when no ingredient was found.
        /// The second block sets the list on the product stored under that code, but only when
        /// htbList is editable, which UpdateListSelection allows when that product's List is -1.
        /// </summary>
        private void UpdateProductList()
        {
            if (!htbCodeDCB.ReadOnly && htbCodeDCB.SelectedValue != null)
            {
                var objRow = new Product(Convert.ToInt64(htbProduct.SelectedValue));
                objRow.CodeDCB = htbCodeDCB.SelectedValue.ToString();
                objRow.Update();
            }

            if (!htbList.ReadOnly && htbCodeDCB.SelectedValue != null && htbList.SelectedItem != null)
            {
                var objRow = Product.SelectByCodeDCB(htbCodeDCB.SelectedValue.ToString());
                objRow.List = Convert.ToInt32(htbList.SelectedItem.Tag);
                objRow.Update();
            }
            
        }

        /// <summary>
        /// On OK, the dialog's masked MS register number is used to look up a product. If none
        /// exists, the manufacturer is found by name or inserted, and a product of type 0 is built
        /// and inserted. Either way, only the product box's text is set to its full name.
        /// </summary>
        private void lnkGetMedicineInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            using (var dlg = new Anvisa.DlgMedicineData())
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {


                    var product = Product.SelectByRegisterMs(dlg.RegisterMsMasked);
                    if (product == null)
                    {

                        var manufacture = Manufacture.SelectByName(dlg.Manufacturer);
                        if (manufacture == null)
                        {
                            manufacture = new Manufacture();
                            manufacture.Name = dlg.Manufacturer;
                            manufacture.Insert();
                        }

                        product = new Product();
                        product.Name = dlg.MedicineName;
                        product.ManufactureID = manufacture.Id;
                        product.RegisterMS = dlg.RegisterMsMasked;
                        product.ProductType = 0;

                        //Chemistry
                        if (!string.IsNullOrEmpty(dlg.Chemistry.Trim()))
                        {
                            var chemistries = Product.SelectChemistryWhere("name", dlg.Chemistry, 0, 1);
                            if (chemistries.Count > 0)
                            {
                                product.CodeDCB = chemistries[0].CodeDCB;
                            }
                        }

                        product.Insert();
                    }

                    htbProduct.Text = Product.GetProductFullName(product.Id);
                }
            }
        }

        /// <summary>
        /// This is the handler InitializeComponent wires to htbProduct. It refreshes the lot query
        /// first and then the ingredient box.
        /// </summary>
        private void htbProduct_SelectionChanged_1(object sender, EventArgs e)
        {
            LoadManufactureGroups();
            LoadChemistry();
        }

        /// <summary>
        /// Loads the selected product (id 0 when none is selected). If its code names a stored
        /// product, that name is shown and the box is locked. If the code is empty or names no
        /// product, the box is cleared and unlocked so the user can choose one.
        /// </summary>
        private void LoadChemistry()
        {
            var objProduct = new Product(Convert.ToInt64(htbProduct.SelectedValue));
            if (objProduct.CodeDCB != string.Empty)
            {
                var objChemistryProduct = Product.SelectByCodeDCB(objProduct.CodeDCB);
                if (objChemistryProduct != null)
                {
                    // Moves the cursor on to htbList first, so it does not stay in the box that is
                    // about to become read-only.
                    if (htbCodeDCB.Focused) htbList.Focus();
                    htbCodeDCB.ReadOnly = true;
                    htbCodeDCB.Text = objChemistryProduct.Name;
                }
                else
                {
                    htbCodeDCB.Text = string.Empty;
                    htbCodeDCB.ReadOnly = false;
                }
            }
            else
            {
                htbCodeDCB.Text = string.Empty;
                htbCodeDCB.ReadOnly = false;
            }
        }

        private void htbCodeDCB_SelectionChanged(object sender, EventArgs e)
        {
            this.UpdateListSelection();
        }

        /// <summary>
        /// A List of -1 means no list is set, and the box stays editable. Any other value indexes
        /// Names directly: List 2 shows Names[2], locks the box, and moves the cursor on to the lot
        /// box if it was in htbList.
        /// </summary>
        private void UpdateListSelection()
        {
            if (htbCodeDCB.SelectedValue != null)
            {
                var objChemistryProduct = Product.SelectByCodeDCB(htbCodeDCB.SelectedValue.ToString());
                if (objChemistryProduct.List != -1)
                {
                    htbList.Text = Constants.LIST_TYPES_CONST.Names[objChemistryProduct.List];

                    if (htbList.Focused) htbManufactureGroupNumber.Focus();

                    htbList.ReadOnly = true;
                }
                else
                {
                    htbList.Text = string.Empty;
                    htbList.ReadOnly = false;
                }
            }
            else
            {
                htbList.Text = string.Empty;
                htbList.ReadOnly = false;
            }
        }
    }
}
