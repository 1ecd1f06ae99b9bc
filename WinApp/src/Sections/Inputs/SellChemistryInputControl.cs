/*
 * Turns the medicine sale screen into one for chemistry inputs by adding a sub-quantity box and a
 * sub-unit drop-down filled from SUB_MEASURE_TYPES_CONST. The overrides supply the typed
 * sub-quantity, compute the stock amount as quantity times sub-quantity, and set the sale
 * relation's unit from the lot and its sub-unit from the screen. LoadFields lets the base fill the
 * shared fields, then reads the chemistry relation row for sub-quantity and sub-unit.
 * ValidateFields checks both new fields before the base checks.
 */
namespace WinApp.Sections.Inputs
{
    using System;
    using Bridevan.Biblioteca.DatabaseLib.DataObject;
    using Caldazo.Psicotropicos.Lib.DataObjects;
    using TalnoZa;

    /// <summary>
    /// Inclusão e alteração das saídas de insumos: a venda de medicamentos sobre os insumos. O
    /// insumo sai do lote pela quantidade vezes a sub-quantidade (por exemplo 10 cápsulas de
    /// 1,5 mg tiram 15 mg do lote), como devolve a remoção da venda.
    /// </summary>
    public class SellChemistryInputControl : SellMedicineInputControl
    {
        private TalnoZa.HyperTextBox htbSubLength;
        private TalnoZa.HyperTextBox htbSubMeasureType;
        private System.Windows.Forms.Label lblSubLength;
        private System.Windows.Forms.Label lblSubMeasureType;

        public SellChemistryInputControl()
            : base()
        {
            // The sub row sits at y 127 to 143. The form and panel become 266 pixels high, with
            // the buttons at 209 and the message control at 238.
            this.htbSubLength = new TalnoZa.HyperTextBox();
            this.htbSubMeasureType = new TalnoZa.HyperTextBox();
            this.lblSubLength = new System.Windows.Forms.Label();
            this.lblSubMeasureType = new System.Windows.Forms.Label();
            this.lblSubLength.AutoSize = true;
            this.lblSubLength.Location = new System.Drawing.Point(17, 127);
            this.lblSubLength.Text = "Sub-qtde";
            this.htbSubLength.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbSubLength.IsDropDown = false;
            this.htbSubLength.Location = new System.Drawing.Point(20, 143);
            this.htbSubLength.Name = "htbSubLength";
            this.htbSubLength.ShowPopDown = false;
            this.htbSubLength.Size = new System.Drawing.Size(60, 20);
            this.htbSubLength.TabIndex = 10;
            this.lblSubMeasureType.AutoSize = true;
            this.lblSubMeasureType.Location = new System.Drawing.Point(83, 127);
            this.lblSubMeasureType.Text = "Sub-unidade";
            this.htbSubMeasureType.Blocked = true;
            this.htbSubMeasureType.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbSubMeasureType.IsDropDown = true;
            this.htbSubMeasureType.Location = new System.Drawing.Point(86, 143);
            this.htbSubMeasureType.Name = "htbSubMeasureType";
            this.htbSubMeasureType.ShowPopDown = true;
            this.htbSubMeasureType.Size = new System.Drawing.Size(120, 20);
            this.htbSubMeasureType.TabIndex = 11;
            this.pnlUserArea.Controls.Add(this.htbSubLength);
            this.pnlUserArea.Controls.Add(this.htbSubMeasureType);
            this.pnlUserArea.Controls.Add(this.lblSubLength);
            this.pnlUserArea.Controls.Add(this.lblSubMeasureType);
            this.Name = "SellChemistryInputControl";
            this.Size = new System.Drawing.Size(630, 266);
            this.pnlUserArea.Size = new System.Drawing.Size(630, 266);
            this.pnlButtons.Location = new System.Drawing.Point(0, 209);
            this.msgCtrl.Location = new System.Drawing.Point(0, 238);

            // Here label7 is the product label, relabelled for chemistry inputs, and the product
            // box reads from the chemistry view.
            this.label7.Text = "Insumo";
            this.htbProduct.DataTable = "VW_PROD_CHEMISTRY_MANUFACTURE";
            foreach (object val in Constants.SUB_MEASURE_TYPES_CONST.Values)
                htbSubMeasureType.Items.Add(new HyperTextItem(Constants.SUB_MEASURE_TYPES_CONST.GetNameByValue(val), val.ToString()));
        }

        protected override decimal GetStockLength(decimal decLength, decimal decSubLength)
        {
            // No rounding is applied: 4 units of 0.25 give 1, and 3 units of 1.5 give 4.5.
            return decLength * decSubLength;
        }

        protected override decimal SubLength
        {
            // Convert.ToDecimal throws on text that is not a number. ValidateFields parses this
            // text first and requires a value above zero.
            get { return Convert.ToDecimal(htbSubLength.Text); }
        }

        /// <summary>
        /// A medida é a do lote de insumo; a sub-medida, a escolhida na tela.
        /// </summary>
        protected override void SetMeasureTypes(RelSellManufactureGroup objRel)
        {
            // Loads the lot by the relation's ManufactureGroupId, so that id must be set on objRel
            // before this call.
            objRel.MeasureType = new ManufactureGroupChemistry(objRel.ManufactureGroupId).MeasureType;
            // The string Tag is converted back to Int64, which needs a selected sub-unit.
            objRel.SubMeasureType = Convert.ToInt64(htbSubMeasureType.SelectedItem.Tag);
        }

        protected override DataObjectRow SelectRelation(long lngID)
        {
            // The base LoadFields also goes through this override, so every field is filled from
            // the chemistry row.
            return RelSellManufactureGroup.SelectChemistry(lngID);
        }

        protected override void LoadFields()
        {
            base.LoadFields();
            DataObjectRow objRow = SelectRelation(Convert.ToInt64(this.InputDataRow["id"]));
            // Trailing zeros are dropped and up to four decimals kept, so 1.5000 shows as 1.5.
            htbSubLength.Text = Convert.ToDecimal(objRow["product_sub_length"]).ToString("0.####");
            // A stored value with no matching name is shown as empty text.
            htbSubMeasureType.Text = Constants.SUB_MEASURE_TYPES_CONST.GetNameByValue(objRow["sub_measure_type"]) ?? string.Empty;
        }

        protected override bool ValidateFields()
        {
            this.HideMessage();
            decimal decSubLength;
            // Empty or non-numeric text fails TryParse, and "0" or "-1" fail the greater-than-zero
            // test. Both new fields are checked before the base, so their messages come first.
            if (ErrorOnCondition(!decimal.TryParse(htbSubLength.Text, out decSubLength) || decSubLength <= 0, htbSubLength, true, "É necessário informar a sub-quantidade."))
                return false;
            if (ErrorOnCondition(htbSubMeasureType.SelectedItem == null, htbSubMeasureType, true, "É necessário informar a sub-unidade."))
                return false;
            return base.ValidateFields();
        }
    }
}
