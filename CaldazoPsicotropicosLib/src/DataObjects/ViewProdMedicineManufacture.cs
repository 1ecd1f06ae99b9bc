/*
 * Reads product id and full name from the VW_PROD_MEDICINE_MANUFACTURE view through the
 * PsicoDataObject base, with no read-only or primary-key fields declared. Select returns the view
 * row for one product as a DataObjectRow. GetFromManufactureGroup finds the product of a
 * manufacture group through the manufacture_group table and loads its view row into a new
 * instance.
 */
using System;
using System.ComponentModel;

using Bridevan.Biblioteca.DatabaseLib;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.Data.Common;
using System.Text;


namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    /// <summary>
    /// <p>Classe de entidade referente a view <i>VW_PROD_MEDICINE_MANUFACTURE</i>.</p>
    /// <p>Esta view tem a finalidade de unir as tabelas <i>PRODUCT</i>, <i>PRODUCT_CONTROL_TYPE</i> e <i>MANUFACTURE</i>,
    /// por consequência ela traz o nome completo do medicamento.</p>
    /// </summary>
    [DataObject]
    public class ViewProdMedicineManufacture : PsicoDataObject
    {
        #region Metodos construtores

        public ViewProdMedicineManufacture()
            : base("VW_PROD_MEDICINE_MANUFACTURE")
        {
        }

        #endregion
        #region Atributos

        public long ProductId
        {
            get { return Convert.ToInt64(this["PRODUCT_ID"]); }
            set { this["PRODUCT_ID"] = value; }
        }

        /// <summary>
        /// Convert.ToString gives an empty string for DBNull instead of throwing, so a NULL name
        /// reads as empty.
        /// </summary>
        public string FullName
        {
            get { return Convert.ToString(this["FULL_NAME"]); }
            set { this["FULL_NAME"] = value; }
        }

        #endregion Atributos

        #region Metodos sobrepostos
        public override DataObject CreateNew()
        {
            return new ViewProdMedicineManufacture();
        }

        protected override string[] ReadOnlyFields
        {
            get { return new string[0]; }
        }

        protected override string[] PrimaryKeyFields
        {
            get { return new string[0]; }
        }

        #endregion Metodos sobrepostos
         
        #region Métodos Adicionais

        /// <summary>
        /// The product id is appended to the SQL text; an exception from SelectSingle is thrown on
        /// to the caller.
        /// </summary>
        public static DataObjectRow Select(long lngProductId)
        {
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT * FROM VW_PROD_MEDICINE_MANUFACTURE WHERE product_id=").Append(lngProductId);
            DataObjectRow dor = null;
            try
            {
                dor = DataObjectRow.SelectSingle(sbSql.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return dor;
        }
        /// <summary>
        /// Joins the view to manufacture_group on product_id and keeps the row whose group id
        /// matches, so the result is the named product that group belongs to.
        /// </summary>
        public static ViewProdMedicineManufacture GetFromManufactureGroup(long lngManufactureGroupID)
        { 
			StringBuilder sbSql = new StringBuilder();
			sbSql.Append(" SELECT v.* ");
			sbSql.Append(" FROM vw_prod_medicine_manufacture v INNER JOIN manufacture_group m ON (m.product_id=v.product_id)");
			sbSql.Append(" WHERE m.id=").Append(lngManufactureGroupID);
			
			ViewProdMedicineManufacture objViewProdMedicineManufacture = new ViewProdMedicineManufacture();
            objViewProdMedicineManufacture.SelectInternal(sbSql.ToString());
            // ProductId 0 is taken as no row found, in which case null is returned.
            if (objViewProdMedicineManufacture.ProductId != 0)
			{
				return objViewProdMedicineManufacture;
			}
			return null;
        }
        #endregion
    }
}
