/*
 * Represents one row of REL_SELL_MANUFACTURE_GROUP, which ties a sell and a prescription to a
 * manufacture group. Each row also holds the product length, the prescribed length, a sub-length
 * and their measure types. Instances load and save through the inherited SelectInternal, Insert,
 * Update and Delete, which are exposed as static methods for data-source binding.
 * GetFromSellManufactureGroup finds the link for a sell and group pair, and Select and
 * SelectChemistry return one joined report row for a link id from the medicine or chemistry
 * product views. SelectLength totals the quantities moved for a group after a date.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Bridevan.Biblioteca.DatabaseLib;
using System.Data;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{

    [DataObject()]
    public class RelSellManufactureGroup : PsicoDataObject
    {

        public RelSellManufactureGroup()
            : base("REL_SELL_MANUFACTURE_GROUP")
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor so the table name is set before the row with
        /// this id is loaded into the instance.
        /// </summary>
        public RelSellManufactureGroup(long lngRelSellManufactureGroupID)
            : this()
        {
            string strSQL = @"SELECT * FROM rel_sell_manufacture_group WHERE id=?";

            base.SelectInternal(strSQL, lngRelSellManufactureGroupID);
        }

        public long Id
        {
            get { return Convert.ToInt64(this["ID"]); }
            set { this["ID"] = value; }
        }

        public long SellId
        {
            get { return Convert.ToInt64(this["SELL_ID"]); }
            set { this["SELL_ID"] = value; }
        }

        public long PrescriptionId
        {
            get { return Convert.ToInt64(this["PRESCRIPTION_ID"]); }
            set { this["PRESCRIPTION_ID"] = value; }
        }

        public long ManufactureGroupId
        {
            get { return Convert.ToInt64(this["MANUFACTURE_GROUP_ID"]); }
            set { this["MANUFACTURE_GROUP_ID"] = value; }
        }

        /// <summary>
        /// Convert.ToDecimal keeps the fractional quantity; a null value reads as 0 and DBNull
        /// throws.
        /// </summary>
        public decimal ProductLength
        {
            get { return Convert.ToDecimal(this["PROD_LENGTH"]); }
            set { this["PROD_LENGTH"] = value; }
        }

        public decimal ProductPrescriptionLength
        {
            get { return Convert.ToDecimal(this["PROD_PRESCRIPTION_LENGTH"]); }
            set { this["PROD_PRESCRIPTION_LENGTH"] = value; }
        }

        public long MeasureType
        {
            get { return Convert.ToInt64(this["MEASURE_TYPE"]); }
            set { this["MEASURE_TYPE"] = value; }
        }

        public decimal ProductSubLength
        {
            get { return Convert.ToDecimal(this["SUB_LENGTH"]); }
            set { this["SUB_LENGTH"] = value; }
        }

        public long SubMeasureType
        {
            get { return Convert.ToInt64(this["SUB_MEASURE_TYPE"]); }
            set { this["SUB_MEASURE_TYPE"] = value; }
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<RelSellManufactureGroup> SelectAll()
        {
            // Runs an unfiltered, unordered query over the whole table and returns the results as
            // a list.
            return new RelSellManufactureGroup().SelectInternal(new List<RelSellManufactureGroup>(), @"select * from REL_SELL_MANUFACTURE_GROUP") as List<RelSellManufactureGroup>;
        }

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static RelSellManufactureGroup Insert(RelSellManufactureGroup r)
        {
            return r.Insert() as RelSellManufactureGroup;
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static RelSellManufactureGroup Update(RelSellManufactureGroup r)
        {
            return r.Update() as RelSellManufactureGroup;
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(RelSellManufactureGroup r)
        {
            r.Delete();
        }


        public override DataObject CreateNew()
        {
            return new RelSellManufactureGroup();
        }

        protected override string[] ReadOnlyFields
        {
            get { return new string[] { "id" }; }
        }

        protected override string[] PrimaryKeyFields
        {
            get { return new string[] { "id" }; }
        }

        /// <summary>
        /// The parameters arrive group first, but the SQL filters on sell_id first, so they are
        /// passed as lngSellID then lngManGrpID to match the placeholder order. An Id of zero or
        /// below is taken to mean no row was loaded, and null is returned.
        /// </summary>
        public static RelSellManufactureGroup GetFromSellManufactureGroup(long lngManGrpID, long lngSellID)
        {
            RelSellManufactureGroup objRSMG = new RelSellManufactureGroup();
            objRSMG.SelectInternal(@"SELECT * FROM rel_sell_manufacture_group where sell_id=? AND manufacture_group_id=?",
            lngSellID, lngManGrpID);
            if (objRSMG.Id > 0)
                return objRSMG;
            else
                return null;

        }

        /// <summary>
        /// Builds one report row for a link id by joining the sell, its customer, the prescription
        /// and its doctor, and the manufacture group and its product in the medicine manufacture
        /// view. Every join is INNER, so a row only comes back when each related record exists.
        /// Columns are renamed with prefixes such as customer_ and prescription_, so callers read
        /// them by those aliases.
        /// </summary>
        public static DataObjectRow Select(long lngSellManufactureGroupID)
        {
            StringBuilder sbSQL = new StringBuilder();
            sbSQL.Append(" SELECT ");
            sbSQL.Append(" c.name as customer_name,c.dispatcher as customer_dispatcher,c.document_type as customer_document_type,");
            sbSQL.Append(" c.document_state as customer_document_state,c.document_number as customer_document_number,c.id as customer_id, ");
            sbSQL.Append(" p.number as prescription_number, p.prescription_date , p.prescription_type, p.use_type as prescription_use_type,p.id as prescription_id,");
            sbSQL.Append(" d.full_name as doctor_name, d.id as doctor_id, ");
            sbSQL.Append(" prod.product_id as product_id,mg.number as manufacture_group_number, ");
            sbSQL.Append(" rsmg.prod_length as product_length,rsmg.prod_prescription_length as product_prescription_length, s.sell_date,rsmg.measure_type, ");
            sbSQL.Append(" rsmg.sub_length as product_sub_length, rsmg.sub_measure_type, ");
            sbSQL.Append(" prod.full_name");
            sbSQL.Append(" FROM ");
            sbSQL.Append(" rel_sell_manufacture_group rsmg  ");
            sbSQL.Append("         INNER JOIN sell s ON (rsmg.sell_id=s.id ) ");
            sbSQL.Append("         INNER JOIN customer c  ON (s.customer_id=c.id ) ");
            sbSQL.Append("         INNER JOIN prescription p  ON (rsmg.prescription_id=p.id ) ");
            sbSQL.Append("         INNER JOIN manufacture_group mg ON (rsmg.manufacture_group_id=mg.id ) ");
            sbSQL.Append("         INNER JOIN VW_PROD_MEDICINE_MANUFACTURE prod ON (mg.product_id=prod.product_id ) ");
            sbSQL.Append("         INNER JOIN manufacture m ON (prod.manufacture_id=m.id ) ");
            sbSQL.Append("         INNER JOIN vw_doctor d ON (p.doctor_id=d.id ) ");
            // The id is appended as numeric text rather than bound to a placeholder; a long
            // formats only as digits and an optional minus sign.
            sbSQL.Append(" WHERE rsmg.id = ").Append(lngSellManufactureGroupID);
            DataObjectRow doRow = null;

            try
            {
                doRow = DataObjectRow.SelectSingle(sbSQL.ToString());

            }
            catch (DataObjectException ex)
            {
                // A DataObjectException from SelectSingle propagates to the caller; no other
                // handling is done here.
                throw ex;
            }

            return doRow;
        }

        /// <summary>
        /// Same shape as Select, but joins vw_manufacture_group_chemistry for
        /// manufacture_group_full_name and reads the product from the chemistry manufacture view. A
        /// link whose group has no row in either view yields no result.
        /// </summary>
        public static DataObjectRow SelectChemistry(long lngSellManufactureGroupID)
        {
            StringBuilder sbSQL = new StringBuilder();
            sbSQL.Append(" SELECT ");
            sbSQL.Append(" c.name as customer_name,c.dispatcher as customer_dispatcher,c.document_type as customer_document_type,");
            sbSQL.Append(" c.document_state as customer_document_state,c.document_number as customer_document_number,c.id as customer_id, ");
            sbSQL.Append(" p.number as prescription_number, p.prescription_date , p.prescription_type, p.use_type as prescription_use_type,p.id as prescription_id,");
            sbSQL.Append(" d.full_name as doctor_name, d.id as doctor_id, ");
            sbSQL.Append(" mgc.full_name as manufacture_group_full_name, ");
            sbSQL.Append(" prod.product_id as product_id,mg.number as manufacture_group_number, ");
            sbSQL.Append(" rsmg.prod_length as product_length, rsmg.prod_prescription_length as product_prescription_length, s.sell_date,rsmg.measure_type, ");
            sbSQL.Append(" rsmg.sub_length as product_sub_length, rsmg.sub_measure_type, ");
            sbSQL.Append(" prod.full_name");
            sbSQL.Append(" FROM ");
            sbSQL.Append(" rel_sell_manufacture_group rsmg  ");
            sbSQL.Append("         INNER JOIN sell s ON (rsmg.sell_id=s.id ) ");
            sbSQL.Append("         INNER JOIN customer c  ON (s.customer_id=c.id ) ");
            sbSQL.Append("         INNER JOIN prescription p  ON (rsmg.prescription_id=p.id ) ");
            sbSQL.Append("         INNER JOIN vw_manufacture_group_chemistry mgc ON (rsmg.manufacture_group_id=mgc.manufacture_group_id ) ");
            sbSQL.Append("         INNER JOIN manufacture_group mg ON (rsmg.manufacture_group_id=mg.id ) ");
            sbSQL.Append("         INNER JOIN VW_PROD_CHEMISTRY_MANUFACTURE prod ON (mg.product_id=prod.product_id ) ");
            sbSQL.Append("         INNER JOIN manufacture m ON (prod.manufacture_id=m.id ) ");
            sbSQL.Append("         INNER JOIN vw_doctor d ON (p.doctor_id=d.id ) ");
            sbSQL.Append(" WHERE rsmg.id = ").Append(lngSellManufactureGroupID);
            DataObjectRow doRow = null;

            try
            {
                doRow = DataObjectRow.SelectSingle(sbSQL.ToString());

            }
            catch (DataObjectException ex)
            {
                throw ex;
            }

            return doRow;
        }



        /// <summary>
        /// Totals what was moved for a manufacture group after dtDate, using two queries: the first
        /// reads the product_type of the group's product, and the second sums quantities from a
        /// source chosen by that type. Both date comparisons are strictly greater than dtDate, so
        /// movements stamped exactly at dtDate are left out.
        /// </summary>
        public static DataObjectRow SelectLength(long lngManufactureGroupID, DateTime dtDate)
        {
            StringBuilder sbSQL = new StringBuilder();
            // Only this first query binds the group id to a placeholder; the second appends the id
            // as text and keeps its placeholder for the date.
            sbSQL.Append(" SELECT p.product_type FROM product p INNER JOIN manufacture_group mg ON(mg.product_id = p.id) where mg.id = ?");
            DataObjectRow doRow = null;
            try
            {
                doRow = DataObjectRow.SelectSingle(sbSQL.ToString(), lngManufactureGroupID);
            }
            catch (Exception e)
            {
                throw e;
            }

            sbSQL = new StringBuilder();

            // Medicine groups are summed from this link table joined to sell and filtered on
            // sell_date; any other product type is summed from vw_chemistry. For example, two
            // sells of group 5 dated after dtDate with prod_length 10 and 4 give product_length
            // 14.
            if (Convert.ToInt32(doRow["product_type"]) == (int)ProductType.MEDICINE)
            {
                sbSQL.Append(" SELECT SUM(rsmg.prod_length) as product_length, SUM(rsmg.prod_prescription_length) as product_prescription_length, ");
                sbSQL.Append(" SUM(rsmg.sub_length) as product_sub_length,");
                sbSQL.Append(" SUM(rsmg.measure_type) as measure_type");
                sbSQL.Append(" FROM ");
                sbSQL.Append(" rel_sell_manufacture_group rsmg  ");
                sbSQL.Append(" INNER JOIN sell s ON (rsmg.sell_id=s.id ) ");
                sbSQL.Append(" WHERE (rsmg.manufacture_group_id = ").Append(lngManufactureGroupID).Append(")");
                sbSQL.Append(" AND (s.sell_date > ?)");
            }
            else
            {
                // The chemistry branch returns only product_length, so the result row has no
                // product_prescription_length or product_sub_length column for non-medicine
                // groups.
                sbSQL.Append(" SELECT SUM(product_length) as product_length");
                sbSQL.Append(" FROM ");
                sbSQL.Append(" vw_chemistry ");
                sbSQL.Append(" WHERE (manufacture_group_id = ").Append(lngManufactureGroupID).Append(")");
                // Only vw_chemistry rows whose operation_type equals 2 are summed.
                sbSQL.Append(" AND (operation_date > ?) AND (operation_type = 2)");
            }
            DataObjectRow doResult = null;
            try
            {
                // dtDate binds to the single placeholder of whichever query was built. Under
                // standard SQL, SUM over no matching rows gives NULL rather than 0.
                doResult = DataObjectRow.SelectSingle(sbSQL.ToString(), dtDate);
            }
            catch (Exception e)
            {
                throw e;
            }
            return doResult;
        }

    }
}
