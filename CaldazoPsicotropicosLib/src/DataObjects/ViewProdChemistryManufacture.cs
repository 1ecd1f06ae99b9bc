/*
 * Reads the VW_PROD_CHEMISTRY_MANUFACTURE view as a product id, full name and measure type. Select
 * returns the raw row for a product id. The two GetFrom methods reach the product through a
 * manufacture group, by id or by number, and join manufacture_group_chemistry so that measure_type
 * comes from the group. Both GetFrom methods fill a new instance and return null when its
 * ProductId stays 0.
 */
using System;
using System.Text;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Bridevan.Biblioteca.DatabaseLib;
using System.ComponentModel;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject()]
    public class ViewProdChemistryManufacture : PsicoDataObject
    {

        /// <summary>
        /// Binds the instance to the view name without loading anything; rows are loaded by the
        /// static lookups.
        /// </summary>
        public ViewProdChemistryManufacture()
            : base("VW_PROD_CHEMISTRY_MANUFACTURE")
        {
        }

        public long ProductId
        {
            get { return Convert.ToInt64(this["PRODUCT_ID"]); }
            set { this["PRODUCT_ID"] = value; }
        }

        public string FullName
        {
            get { return Convert.ToString(this["FULL_NAME"]); }
            set { this["FULL_NAME"] = value; }
        }

        /// <summary>
        /// MeasureType is read as text here, unlike the numeric measure types on the sell link
        /// rows.
        /// </summary>
        public string MeasureType
        {
            get { return Convert.ToString(this["MEASURE_TYPE"]); }
            set { this["MEASURE_TYPE"] = value; }
        }



        public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
        {
            return new ViewProdChemistryManufacture();
        }

        protected override string[] ReadOnlyFields
        {
            get { return new string[] { }; }
        }

        protected override string[] PrimaryKeyFields
        {
            get { return new string[] { }; }
        }



        /// <summary>
        /// Seleciona produtos da lista de fabricantes pelo codigo do produto
        /// </summary>
        /// <param name="lngProductId">Codigo do produto a ser selecionado</param>
        /// <returns>DataObjectRow com produtos da lista de fabricantes</returns>
        public static DataObjectRow Select(long lngProductId)
        {
            StringBuilder sbSQL = new StringBuilder();

            // The product id is appended as numeric text instead of being bound to a placeholder.
            sbSQL.Append("SELECT * FROM VW_PROD_CHEMISTRY_MANUFACTURE WHERE product_id=").Append(lngProductId);
            DataObjectRow doRow = null;
            try
            {
                doRow = DataObjectRow.SelectSingle(sbSQL.ToString());
            }
            catch (Exception e)
            {
                throw e;
            }
            return doRow;
        }


        /// <summary>
        /// Seleciona produtos a partir do grupo de fabricacao de um produto
        /// </summary>
        /// <param name="lngManufactureGroupID">Código do grupo de fabricacao</param>
        /// <returns>ViewProdChemistryManufacture que é uma visao da lista de fabricantes</returns>
        public static ViewProdChemistryManufacture GetFromManufactureGroup(long lngManufactureGroupID)
        {
            StringBuilder sbSQL = new StringBuilder();

            // mgc.measure_type is selected after v.* so the MeasureType property reads the group's
            // measure type.
            sbSQL.Append(" SELECT v.*,mgc.measure_type ");
            sbSQL.Append(" FROM vw_prod_chemistry_manufacture v INNER JOIN manufacture_group m ON (m.product_id=v.product_id)");
            sbSQL.Append(" INNER JOIN manufacture_group_chemistry mgc on (mgc.manufacture_group_id=m.id)");
            sbSQL.Append(" WHERE m.id=").Append(lngManufactureGroupID);

            ViewProdChemistryManufacture objPCM = new ViewProdChemistryManufacture();
            objPCM.SelectInternal(sbSQL.ToString());

            // A ProductId of 0 is treated as nothing found, so callers get null rather than an
            // empty instance.
            if (objPCM.ProductId != 0)
                return objPCM;
            else
                return null;
        }

        /// <summary>
        /// Same as GetFromManufactureGroup, but matches manufacture_group.number, which is passed
        /// through the placeholder rather than appended.
        /// </summary>
        public static ViewProdChemistryManufacture GetFromManufactureGroupName(string strManufactureGroupNumber)
        {
            StringBuilder sbSQL = new StringBuilder();

            sbSQL.Append(" SELECT v.*,mgc.measure_type ");
            sbSQL.Append(" FROM vw_prod_chemistry_manufacture v INNER JOIN manufacture_group m ON (m.product_id=v.product_id)");
            sbSQL.Append(" INNER JOIN manufacture_group_chemistry mgc on (mgc.manufacture_group_id=m.id)");
            sbSQL.Append(" WHERE m.number=?");

            ViewProdChemistryManufacture objPCM = new ViewProdChemistryManufacture();
            objPCM.SelectInternal(sbSQL.ToString(), strManufactureGroupNumber);

            if (objPCM.ProductId != 0)
                return objPCM;
            else
                return null;
        }

    }
}
