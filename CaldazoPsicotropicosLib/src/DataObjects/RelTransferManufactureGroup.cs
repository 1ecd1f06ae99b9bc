/*
 * Maps rows of REL_TRANSFER_MANUFACTURE_GROUP, each linking a transfer to a manufacture group with
 * a quantity and a measure type, and offers static CRUD methods for data-bound controls. Deleting
 * a link also deletes its transfer once no links for that transfer remain, and the static Delete
 * reaches that logic through the virtual override. The other static methods only read: a lookup by
 * manufacture group and transfer, two joined report rows that differ in using the medicine or the
 * chemistry views, and a quantity sum for one manufacture group after a date.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Bridevan.Biblioteca.DatabaseLib;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.Text;
using System.Data;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject]
    public class RelTransferManufactureGroup : PsicoDataObject
	{
        public RelTransferManufactureGroup()
			: base("REL_TRANSFER_MANUFACTURE_GROUP")
		{ }

        public RelTransferManufactureGroup(long lngRelTransferManufactureGroup)
            : this()
        {
            string s = "SELECT * FROM rel_transfer_manufacture_group WHERE id=?";
            // The id binds to the ? placeholder, and SelectInternal runs the query on this
            // instance.
            this.SelectInternal(s, new object[] { lngRelTransferManufactureGroup });
        }

        public long Id
        {
            // Convert.ToInt64 throws if the column holds DBNull; the other numeric getters below
            // behave the same way.
            get { return System.Convert.ToInt64(base["ID"]); }
            set { base["ID"] = value; }
        }

        public long TransferId
        {
            get { return System.Convert.ToInt64(base["TRANSFER_ID"]); }
            set { base["TRANSFER_ID"] = value; }
        }

        public long ManufactureGroupId
        {
            get { return System.Convert.ToInt64(base["MANUFACTURE_GROUP_ID"]); }
            set { base["MANUFACTURE_GROUP_ID"] = value; }
        }

        public decimal ProductLength
        {
            // PROD_LENGTH holds the moved quantity, read as decimal; its unit is given by
            // MEASURE_TYPE.
            get { return System.Convert.ToDecimal(base["PROD_LENGTH"]); }
            set { base["PROD_LENGTH"] = value; }
        }

        public long MeasureType
        {
            get { return System.Convert.ToInt64(base["MEASURE_TYPE"]); }
            set { base["MEASURE_TYPE"] = value; }
        }
        
        [DataObjectMethod(DataObjectMethodType.Select)]        
        public static List<RelTransferManufactureGroup> SelectAll()
		{
            // Returns every column of every row, with no filter and no ORDER BY.
            return new RelTransferManufactureGroup().SelectInternal(new List<RelTransferManufactureGroup>(), "select * from REL_TRANSFER_MANUFACTURE_GROUP") as List<RelTransferManufactureGroup>;
		}

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static RelTransferManufactureGroup Insert(RelTransferManufactureGroup r)
        {
            return (RelTransferManufactureGroup)r.Insert();
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static RelTransferManufactureGroup Update(RelTransferManufactureGroup r)
        {
            return (RelTransferManufactureGroup)r.Update();
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(RelTransferManufactureGroup r)
        {
            // Delete is virtual and overridden below, so this static call also runs the transfer
            // cleanup.
            r.Delete();
        }

        /// <summary>
        /// Deleta este objeto. Caso ele seja o último do movimento, deleta o próprio movimento.
        /// </summary>
        public override void Delete()
        {

            // Guarda o ID Movimento antes de apagar o registro
            long lngTransferId = this.TransferId;

            // Apaga o registro selecionado
            base.Delete();

            // Verifica quantos registros sobraram deste movimento            
            string strSelect = string.Format("Select count(id) from REL_TRANSFER_MANUFACTURE_GROUP where transfer_id={0}", lngTransferId);
            // The count runs after base.Delete, so it sees only the rows still linked to the
            // transfer id read before deleting.
            object tmp = DataObjectRow.ExecuteScalar(strSelect);

            int intCount = 0;
            // A null or DBNull result counts as zero remaining rows, which leads to deleting the
            // transfer.
            if (tmp == null || tmp == System.DBNull.Value)
            {
                intCount = 0;
            }
            else
            {
                intCount = System.Convert.ToInt32(tmp);
            }

            // Caso seja o último registro, deleta o movimento.
            if (intCount == 0)
            {
                // Example: a transfer with two links keeps its Transfer row after the first delete
                // (count 1) and loses it after the second (count 0). The Transfer is loaded by id
                // and then deleted.
                Transfer objTransfer = new Transfer(lngTransferId);
                objTransfer.Delete();
            }
        }


        /// <summary>
        /// Cria uma nova instância vazia.
        /// </summary>
        /// <returns></returns>
        public override DataObject CreateNew()
        {
            // Gives the base class an empty instance of this type whenever it needs one.
            return new RelTransferManufactureGroup();
        }


        protected override string[] ReadOnlyFields
        {
            get
            {
                // id is listed as read-only here and as the only primary key column below.
                string[] str = { "id" };
                return str;
            }
        }


        protected override string[] PrimaryKeyFields
        {
            get
            {
                string[] str = { "id" };
                return str;
            }
        }

               
        public static RelTransferManufactureGroup GetFromTransferManufactureGroup(long lngManufactureGroupID, long lngTransferID)
        {
            RelTransferManufactureGroup oRelTransfer = new RelTransferManufactureGroup();
            // The values bind in placeholder order: manufacture group id first, then transfer id.
            oRelTransfer.SelectInternal("SELECT * FROM rel_transfer_manufacture_group WHERE manufacture_group_id=? and transfer_id = ?", new object[] { lngManufactureGroupID, lngTransferID });
            // A match is recognized by a positive Id; otherwise the method returns null, so
            // callers must check for null before use.
            if (oRelTransfer.Id > 0)
            {
                return oRelTransfer;
            }

            return null;
        }


        /// <summary>
        /// Zero Toxicológico para Transfers
        /// </summary>
        /// <param name="lngTransferManufactureGroupID"></param>
        /// <returns></returns>
        public static DataObjectRow Select(long lngTransferManufactureGroupID)
        {
            StringBuilder strSQL = new StringBuilder();
            // Every join is INNER, so a row comes back only when the transfer, ticket sale,
            // manufacture group, medicine product view row, manufacture and both company rows all
            // exist.
            strSQL.Append(" SELECT ");
            strSQL.Append(" ts.number as ticket_sale_number, ts.ticket_date as ticket_sale_date,");            
            strSQL.Append(" mg.number as manufacturegroup_number, ");
            strSQL.Append(" vw_origin.cnpj_name as ticketsale_origin,");
            strSQL.Append(" vw_destiny.cnpj_name as ticketsale_destiny,");
            strSQL.Append(" rtmg.prod_length as product_length, t.transfer_date,rtmg.measure_type, ");
            strSQL.Append(" prod.full_name,prod.product_id ");
            strSQL.Append(" FROM ");
            strSQL.Append(" rel_transfer_manufacture_group rtmg  ");
            strSQL.Append("         INNER JOIN transfer t ON (rtmg.transfer_id=t.id ) ");
            strSQL.Append("         INNER JOIN ticket_sale ts  ON (t.ticket_sale_id=ts.id ) ");
            strSQL.Append("         INNER JOIN manufacture_group mg ON (rtmg.manufacture_group_id=mg.id ) ");
            strSQL.Append("         INNER JOIN VW_PROD_MEDICINE_MANUFACTURE prod ON (mg.product_id=prod.product_id ) ");
            strSQL.Append("         INNER JOIN manufacture m ON (prod.manufacture_id=m.id ) ");
            // The same supplier and drugstore view is joined twice under two aliases, to name both
            // the origin and the destiny company of the ticket sale.
            strSQL.Append("         INNER JOIN vw_supplier_drugstore vw_origin ON (vw_origin.id=ts.origin_company_id ) ");
            strSQL.Append("         INNER JOIN vw_supplier_drugstore vw_destiny ON (vw_destiny.id=ts.destiny_company_id ) ");
            // The long id is appended as text; a single link row is expected, read through
            // SelectSingle.
            strSQL.Append(" WHERE rtmg.id = ").Append(lngTransferManufactureGroupID);

            DataObjectRow dr = null;

            try
            {
                // DataObjectException is caught and thrown again; any other exception propagates
                // unchanged.
                dr = DataObjectRow.SelectSingle(strSQL.ToString());
            }
            catch (DataObjectException Ex)
            {
                throw Ex;
            }

            return dr;
        }


        /// <summary>
        /// Zero Toxicológico para Transfers, para dé products sob formol
        /// </summary>
        /// <param name="lngTransferManufactureGroupID"></param>
        /// <returns></returns>
        public static DataObjectRow SelectChemistry(long lngTransferManufactureGroupID)
        {
            StringBuilder strSQL = new StringBuilder();
            // Same shape as Select, but it uses the chemistry product view and adds
            // vw_manufacture_group_chemistry, returning its full name and the product name instead
            // of the manufacture group number.
            strSQL.Append(" SELECT ");
            strSQL.Append(" ts.number as ticket_sale_number, ts.ticket_date as ticket_sale_date,");           
            strSQL.Append(" mgc.full_name as manufacture_group_full_name, ");
            strSQL.Append(" vw_origin.cnpj_name as ticketsale_origin,");
            strSQL.Append(" vw_destiny.cnpj_name as ticketsale_destiny,");
            strSQL.Append(" rtmg.prod_length as product_length, t.transfer_date,rtmg.measure_type, ");
            strSQL.Append(" prod.product_name, ");
            strSQL.Append(" prod.full_name,prod.product_id");
            strSQL.Append(" FROM ");
            strSQL.Append(" rel_transfer_manufacture_group rtmg  ");
            strSQL.Append("         INNER JOIN transfer t ON (rtmg.transfer_id=t.id ) ");
            strSQL.Append("         INNER JOIN ticket_sale ts  ON (t.ticket_sale_id=ts.id ) ");
            // This extra INNER JOIN drops any link whose manufacture group has no row in the
            // chemistry view.
            strSQL.Append("         INNER JOIN vw_manufacture_group_chemistry mgc ON (rtmg.manufacture_group_id=mgc.manufacture_group_id ) ");
            strSQL.Append("         INNER JOIN manufacture_group mg ON (rtmg.manufacture_group_id=mg.id ) ");
            strSQL.Append("         INNER JOIN VW_PROD_CHEMISTry_MANUFACTURE prod ON (mg.product_id=prod.product_id ) ");
            strSQL.Append("         INNER JOIN manufacture m ON (prod.manufacture_id=m.id ) ");
            strSQL.Append("         INNER JOIN vw_supplier_drugstore vw_origin ON (vw_origin.id=ts.origin_company_id ) ");
            strSQL.Append("         INNER JOIN vw_supplier_drugstore vw_destiny ON (vw_destiny.id=ts.destiny_company_id ) ");
            strSQL.Append(" WHERE rtmg.id = ").Append(lngTransferManufactureGroupID);

            DataObjectRow dr = null;

            try
            {
                
                dr = DataObjectRow.SelectSingle(strSQL.ToString());
            }
            catch (DataObjectException Ex)
            {
                throw Ex;
            }

            return dr;
        }

        /// <summary>
        /// Seleciona o total de estoque existente de uma determinada manufacture_group.
        /// </summary>
        /// <param name="lngManufactureGroupID"></param>
        /// <param name="dtDate"></param>
        /// <returns></returns>
        public static DataObjectRow SelectLength(long lngManufactureGroupID,DateTime dtDate)
        {
            StringBuilder strSQL = new StringBuilder();
            // Quantities are summed whatever their measure_type; when no row matches, SQL SUM
            // yields NULL, not zero.
            strSQL.Append(" SELECT SUM(rtmg.prod_length) as product_length");
            strSQL.Append(" FROM ");
            strSQL.Append(" rel_transfer_manufacture_group rtmg  ");            
            strSQL.Append(" INNER JOIN transfer t ON (rtmg.transfer_id=t.id ) ");                        
            strSQL.Append(" WHERE (rtmg.manufacture_group_id = ").Append(lngManufactureGroupID).Append(")");
            // The comparison is strict, so transfers dated exactly dtDate are left out of the sum.
            strSQL.Append(" AND (t.transfer_date > ?)");

            DataObjectRow dr = null;

            try
            {                
                // dtDate binds to the one ? placeholder; the manufacture group id is already part
                // of the statement text.
                dr = DataObjectRow.SelectSingle(strSQL.ToString(), dtDate);
            }
            catch (Exception Ex)
            {
                // Any exception is caught and thrown again, so callers see the same failures as
                // without the try block.
                throw Ex;
            }

            return dr;
        }
    }
}
