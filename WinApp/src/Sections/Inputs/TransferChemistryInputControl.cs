namespace WinApp.Sections.Inputs
{
	using Bridevan.Biblioteca.DatabaseLib.DataObject;

	/// <summary>
	/// Transferência de insumos: a mesma tela da transferência de medicamentos,
	/// com a view de insumos, o lote lido do próprio lote e a unidade do insumo.
	/// </summary>
	public class TransferChemistryInputControl : TransferMedicineInputControl
	{
        #region Constructors

        public TransferChemistryInputControl()
            : base()
        {
            this.htbProduct.DataTable = "VW_PROD_CHEMISTRY_MANUFACTURE";
            this.label15.Text = "Insumo";
            this.htbManufactureGroupNumber.QuerySQL = "select m.id,m.number from manufacture_group m inner join product p on p.id=m.product_id where m.prod_length>0 and  p.product_type=1";
            this.Name = "TransferChemistryInputControl";
        }

        #endregion

        #region Hooks

        protected override DataObjectRow SelectRelTransferManufactureGroup(long lngId)
        {
            return Caldazo.Psicotropicos.Lib.DataObjects.RelTransferManufactureGroup.SelectChemistry(lngId);
        }

        /// <summary>
        /// The chemistry query has no lot number column, so the number comes from the lot itself.
        /// </summary>
        protected override string GetManufactureGroupNumber(DataObjectRow dataObjectRow, Caldazo.Psicotropicos.Lib.DataObjects.RelTransferManufactureGroup objRelTransferManufactureGroup)
        {
            return new Caldazo.Psicotropicos.Lib.DataObjects.ManufactureGroup(objRelTransferManufactureGroup.ManufactureGroupId).Number;
        }

        protected override void SetMeasureType(Caldazo.Psicotropicos.Lib.DataObjects.RelTransferManufactureGroup objRelTransferManufactureGroup, long lngManufactureGroupID)
        {
            objRelTransferManufactureGroup.MeasureType = new Caldazo.Psicotropicos.Lib.DataObjects.ManufactureGroupChemistry(lngManufactureGroupID).MeasureType;
        }

        protected override string GetProductFullName(long lngManufactureGroupID)
        {
            return Caldazo.Psicotropicos.Lib.DataObjects.ViewProdChemistryManufacture.GetFromManufactureGroup(lngManufactureGroupID).FullName;
        }

        #endregion
    }
}
