using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace WinApp.Sections.Inputs
{
    /// <summary>
    /// Inclusão e alteração de perdas de insumos.
    /// </summary>
    public class LostChemistryInputControl : LostMedicineInputControl
    {
        /// <summary>
        /// Inicializa a tela de perdas com os textos e a view de produtos dos insumos.
        /// </summary>
        public LostChemistryInputControl()
            :base()
        {
            this.label5.Text = "Insumo";
            this.htbProduct.DataTable = "VW_PROD_CHEMISTRY_MANUFACTURE";
            this.label15.Text = "Insumo";
            this.Name = "LostChemistryInputControl";
        }

        /// <summary>
        /// Lê a perda com o lote e o insumo.
        /// </summary>
        protected override DataObjectRow SelectLost(long lngLostId)
        {
            return RelLostManufactureGroup.SelectChemistry(lngLostId);
        }

        /// <summary>
        /// Nome completo do insumo do lote.
        /// </summary>
        protected override string GetProductFullName(long lngManufactureGroupId)
        {
            return ViewProdChemistryManufacture.GetFromManufactureGroup(lngManufactureGroupId).FullName;
        }

        /// <summary>
        /// A ligação do lote com a perda guarda a unidade de medida do lote do insumo.
        /// </summary>
        protected override void SetMeasureType(RelLostManufactureGroup objRelLostManufactureGroup, long lngManufactureGroupID)
        {
            objRelLostManufactureGroup.MeasureType = new ManufactureGroupChemistry(lngManufactureGroupID).MeasureType;
        }
    }
}
