/*
 * Extends the medicine purchase screen to record purchases of chemistry inputs by adding a
 * unit-of-measure drop-down filled from the MEASURE_TYPES_CONST values. The constructor adds the
 * extra controls, enlarges the form and points the product box at the chemistry view. When
 * editing, LoadFields lets the base fill the shared fields and then reads the chemistry relation
 * row to show the stored unit. On save, GetMeasureType and InsertNewManufactureGroup both read the
 * chosen item's Tag, and ValidateFields rejects an empty unit before the base checks run.
 */
namespace WinApp.Sections.Inputs
{
    using System;
    using Bridevan.Biblioteca.DatabaseLib.DataObject;
    using Caldazo.Psicotropicos.Lib.DataObjects;
    using TalnoZa;

    /// <summary>
    /// Inclusão e alteração das entradas de insumos: a entrada de medicamentos sobre os insumos,
    /// com a unidade de medida do lote.
    /// </summary>
    public class PurchaseChemistryInputControl : PurchaseMedicineInputControl
    {
        private TalnoZa.HyperTextBox htbMeasureType;
        private System.Windows.Forms.Label lblMeasureType;

        public PurchaseChemistryInputControl()
            : base()
        {
            // The unit row goes at y 88 to 104, below the base fields. The panel and form grow
            // from 188 to 227 pixels high, and the button bar (131 to 170) and message control
            // (160 to 199) move down by the same 39 pixels.
            this.htbMeasureType = new TalnoZa.HyperTextBox();
            this.lblMeasureType = new System.Windows.Forms.Label();
            this.lblMeasureType.AutoSize = true;
            this.lblMeasureType.Location = new System.Drawing.Point(17, 88);
            this.lblMeasureType.Text = "Unidade";
            this.htbMeasureType.Blocked = true;
            this.htbMeasureType.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbMeasureType.IsDropDown = true;
            this.htbMeasureType.Location = new System.Drawing.Point(20, 104);
            this.htbMeasureType.Name = "htbMeasureType";
            this.htbMeasureType.ShowPopDown = true;
            this.htbMeasureType.Size = new System.Drawing.Size(120, 20);
            this.htbMeasureType.TabIndex = 7;
            this.pnlUserArea.Controls.Add(this.htbMeasureType);
            this.pnlUserArea.Controls.Add(this.lblMeasureType);
            this.Name = "PurchaseChemistryInputControl";
            this.Size = new System.Drawing.Size(630, 227);
            this.pnlUserArea.Size = new System.Drawing.Size(630, 227);
            this.pnlButtons.Location = new System.Drawing.Point(0, 170);
            this.msgCtrl.Location = new System.Drawing.Point(0, 199);

            this.label4.Text = "Insumo";
            // Replaces the data table the product box reads from, so products and lots come from
            // the chemistry view.
            this.htbProduct.DataTable = "VW_PROD_CHEMISTRY_MANUFACTURE";
            // Each item shows the constant's name and keeps its value as a string Tag, which
            // GetMeasureType and InsertNewManufactureGroup convert back to a number.
            foreach (object val in Constants.MEASURE_TYPES_CONST.Values)
                htbMeasureType.Items.Add(new HyperTextItem(Constants.MEASURE_TYPES_CONST.GetNameByValue(val), val.ToString()));
        }

        /// <summary>
        /// The base LoadFields calls this virtual too, so the shared fields are also filled from
        /// the chemistry row, not the medicine one.
        /// </summary>
        protected override DataObjectRow SelectRelation(long lngID)
        {
            return RelPurchaseManufactureGroup.SelectChemistry(lngID);
        }

        protected override void LoadFields()
        {
            base.LoadFields();
            // The row is selected again here because the base method does not pass its row on.
            DataObjectRow objRow = SelectRelation(Convert.ToInt64(this.InputDataRow["id"]));
            // A stored value with no matching name gives null, which is shown as empty text.
            htbMeasureType.Text = Constants.MEASURE_TYPES_CONST.GetNameByValue(objRow["measure_type"]) ?? string.Empty;
        }

        /// <summary>
        /// A unidade escolhida na tela.
        /// </summary>
        protected override long GetMeasureType(long lngManufactureGroupID)
        {
            // The lot id is ignored. Reading SelectedItem.Tag depends on ValidateFields having
            // required a selection.
            return Convert.ToInt64(htbMeasureType.SelectedItem.Tag);
        }

        /// <summary>
        /// O lote novo de insumo guarda a unidade e o fornecedor da entrada.
        /// </summary>
        protected override long InsertNewManufactureGroup(long lngProductID, decimal decLength)
        {
            // Unlike the base lot, this one also stores the unit as an Int32, while the relation
            // stores it as an Int64. It also stores the id of the supplier chosen in the supplier
            // box.
            ManufactureGroupChemistry objManufactureGroup = new ManufactureGroupChemistry();
            objManufactureGroup.Number = htbManufactureGroupNumber.Text;
            objManufactureGroup.ProductId = lngProductID;
            objManufactureGroup.ProductLength = decLength;
            objManufactureGroup.MeasureType = Convert.ToInt32(htbMeasureType.SelectedItem.Tag);
            objManufactureGroup.SupplierID = Convert.ToInt64(htbSupplier.SelectedValue);
            objManufactureGroup.Insert();
            return objManufactureGroup.Id;
        }

        protected override bool ValidateFields()
        {
            this.HideMessage();
            // Checking the unit before calling the base means its message is the one shown when
            // several fields are missing.
            if (ErrorOnCondition(htbMeasureType.SelectedItem == null, htbMeasureType, true, "É necessário informar a unidade de medida."))
                return false;
            return base.ValidateFields();
        }
    }
}
