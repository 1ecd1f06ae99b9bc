/*
 * Maps rel_lost_manufacture_group, which ties a lost record (LOST_ID) to a manufacture group and
 * stores the quantity, the measure type and the motive of that loss. The properties read and write
 * columns through the PsicoDataObject indexer, and the static Insert, Update and Delete wrappers
 * call the base instance methods. The remaining static methods are read-only queries: a lookup by
 * the lost and group pair, two detail rows that join the loss to its batch and product, one for
 * medicine products and one for chemistry products, and a sum of lost quantities for a group after
 * a given date.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects {
    [DataObject]
    public class RelLostManufactureGroup : Psicotropicos.Lib.DataObjects.PsicoDataObject {

        #region Construtores

        public RelLostManufactureGroup()
            : base("rel_lost_manufacture_group") {
        }

        public RelLostManufactureGroup(long lngID)
            : this() {
            // Binds the ID as a ? parameter and fills this instance with the matching row.
            base.SelectInternal("SELECT * FROM rel_lost_manufacture_group WHERE id=?", new object[] { lngID });
        }

        #endregion Construtores

        #region Propriedades
        public long Id {
            get { return Convert.ToInt64(base["ID"]); }
            set { base["ID"] = value; }
        }
        public long LostId {
            get { return Convert.ToInt64(base["LOST_ID"]); }
            set { base["LOST_ID"] = value; }
        }
        public long ManufactureGroupId {
            get { return Convert.ToInt64(base["MANUFACTURE_GROUP_ID"]); }
            set { base["MANUFACTURE_GROUP_ID"] = value; }
        }
        /// <summary>
        /// The property name differs from its column: it maps PROD_LENGTH, the quantity lost.
        /// </summary>
        public decimal ProductLength {
            get { return Convert.ToDecimal(base["PROD_LENGTH"]); }
            set { base["PROD_LENGTH"] = value; }
        }

        public long MeasureType {
            get { return Convert.ToInt64(base["MEASURE_TYPE"]); }
            set { base["MEASURE_TYPE"] = value; }
        }

        public long Motive {
            get { return Convert.ToInt64(base["MOTIVE"]); }
            set { base["MOTIVE"] = value; }
        }
       

        #endregion Propriedades

        #region Row Methods

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<RelLostManufactureGroup> SelectAll() {
            // Returns every link row, with no filter and no ordering.
            return new RelLostManufactureGroup().SelectInternal(new List<RelLostManufactureGroup>(), "select * from REL_LOST_MANUFACTURE_GROUP") as List<RelLostManufactureGroup>;
        }
        /// <summary>
        /// Insert new row in the database, and fills the dataobject with the field inserted
        /// and also the autoincrement value.
        /// </summary>
        /// <param name="r"><see cref="Caldazo.Psicotropicos.Lib.DataObjects.RelLostManufactureGroup"/> 
        /// com os dados a serem inseridos.
        /// </param>
        /// <returns>
        /// A <see cref="Caldazo.Psicotropicos.Lib.DataObjects.RelLostManufactureGroup"/>  com os valores atribuidos as constraints
        /// </returns>
        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static RelLostManufactureGroup Insert(RelLostManufactureGroup r) {
            // The base Insert returns a DataObject, so the result is cast back; per the summary it
            // now holds the auto-increment id.
            return (RelLostManufactureGroup)r.Insert();
        }

        /// <summary>
        /// Update a row in the database
        /// </summary>
        /// <param name="r">
        /// Um objeto do tipo <see cref="Caldazo.Psicotropicos.Lib.DataObjects.RelLostManufactureGroup"/> com os dados a serem atualizados.
        /// </param>
        /// <returns>
        /// A <see cref="Caldazo.Psicotropicos.Lib.DataObjects.RelLostManufactureGroup"/> with the constraints 
        /// values.
        /// </returns>
        [DataObjectMethod(DataObjectMethodType.Update)]
        public static RelLostManufactureGroup Update(RelLostManufactureGroup r) {
            return (RelLostManufactureGroup)r.Update();
        }

        /// <summary>
        /// Delete a row from the database
        /// </summary>
        /// <param name="r">
        /// Um objeto do tipo <see cref="Caldazo.Psicotropicos.Lib.DataObjects.RelLostManufactureGroup"/> com os dados a serem deletados.
        /// </param>
        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(RelLostManufactureGroup r) {
            r.Delete();
        }

        public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew() {
            return new RelLostManufactureGroup();
        }

        /// <summary>
        /// The id is read-only for the base class because the database assigns it on insert.
        /// </summary>
        protected override string[] ReadOnlyFields {
            get { return new string[] { "id" }; }
        }

        protected override string[] PrimaryKeyFields {
            get { return new string[] { "id" }; }
        }

        public static RelLostManufactureGroup GetFromLostManufactureGroup(long lngManufactureGroupID, long lngLostID) {
            RelLostManufactureGroup obj = new RelLostManufactureGroup();
            // The values are given in the same order as the placeholders: the manufacture group id
            // first, then the lost id.
            obj.SelectInternal("SELECT * FROM rel_lost_manufacture_group WHERE manufacture_group_id=? and lost_id = ?", new object[] { lngManufactureGroupID,lngLostID});
            
            // If no row matched, Id stays at 0, so a missing link comes back as null and not as an
            // empty object.
            if (obj.Id > 0) {
                return obj;
            }
            return null;
        }
        /// <summary>
        /// Recupera os dados do lançamento no estoque
        /// </summary>
        /// <param name="lngLostManufactureGroupID"></param>
        /// <returns></returns>
        public static DataObjectRow Select(long lngLostManufactureGroupID) {
            // Builds one detail row for a loss entry, with the batch number, the quantity as
            // product_length, the loss date, the motive and the product name and id.
            StringBuilder sb = new StringBuilder();
            sb.Append(" SELECT ");
            sb.Append(" mg.number as manufacture_group_number, ");
            sb.Append(" rlmg.prod_length as product_length, l.lost_date,rlmg.motive, ");
            sb.Append(" prod.full_name,prod.product_id ");
            sb.Append(" FROM ");
            sb.Append(" rel_lost_manufacture_group rlmg  ");
            sb.Append("         INNER JOIN lost l ON (rlmg.lost_id=l.id ) ");
            sb.Append("         INNER JOIN manufacture_group mg ON (rlmg.manufacture_group_id=mg.id ) ");
            // Because every join is INNER, no row comes back unless the product is in
            // VW_PROD_MEDICINE_MANUFACTURE and its manufacturer exists. The manufacture join adds
            // no columns, but it still filters the rows.
            sb.Append("         INNER JOIN VW_PROD_MEDICINE_MANUFACTURE prod ON (mg.product_id=prod.product_id ) ");
            sb.Append("         INNER JOIN manufacture m ON (prod.manufacture_id=m.id ) ");
            sb.Append(" WHERE rlmg.id = ").Append(lngLostManufactureGroupID);


            DataObjectRow dorResult = null;
            try {
                dorResult = DataObjectRow.SelectSingle(sb.ToString());
            } catch (Exception) {
                throw;
            }
            return dorResult;
        }

        /// <summary>
        /// Has the same shape as Select, but reads products from VW_PROD_CHEMISTRY_MANUFACTURE and
        /// also returns the group's full name from vw_manufacture_group_chemistry, so a medicine
        /// product yields no row here.
        /// </summary>
        public static DataObjectRow SelectChemistry(long lngLostManufactureGroupID) {
            StringBuilder sb = new StringBuilder();
            sb.Append(" SELECT ");
            sb.Append(" mg.number as manufacture_group_number, ");
            sb.Append(" rlmg.prod_length as product_length, l.lost_date,rlmg.motive, ");
            sb.Append(" mgc.full_name as manufacture_group_full_name, ");
            sb.Append(" prod.full_name, prod.product_id ");
            sb.Append(" FROM ");
            sb.Append(" rel_lost_manufacture_group rlmg  ");
            sb.Append("         INNER JOIN lost l ON (rlmg.lost_id=l.id ) ");
            sb.Append("         INNER JOIN vw_manufacture_group_chemistry mgc ON (rlmg.manufacture_group_id=mgc.manufacture_group_id ) ");
            sb.Append("         INNER JOIN manufacture_group mg ON (rlmg.manufacture_group_id=mg.id ) ");
            sb.Append("         INNER JOIN VW_PROD_CHEMISTRY_MANUFACTURE prod ON (mg.product_id=prod.product_id ) ");
            sb.Append("         INNER JOIN manufacture m ON (prod.manufacture_id=m.id ) ");
            sb.Append(" WHERE rlmg.id = ").Append(lngLostManufactureGroupID);


            DataObjectRow dorResult = null;
            try {
                dorResult = DataObjectRow.SelectSingle(sb.ToString());
            } catch (Exception) {
                throw;
            }
            return dorResult;
        }

        /// <summary>
        /// Totals the quantity lost for one manufacture group across losses dated after dtDate. For
        /// example, losses of 2 and 3 after the date give product_length 5.
        /// </summary>
        public static DataObjectRow SelectLength(long lngManufactureGroupID, DateTime dtDate) {
            StringBuilder sb = new StringBuilder();
            sb.Append(" SELECT SUM(rlmg.prod_length) as product_length");
            sb.Append(" FROM ");
            sb.Append(" rel_lost_manufacture_group rlmg  ");
            sb.Append(" INNER JOIN lost l ON (rlmg.lost_id=l.id ) ");
            sb.Append(" WHERE (rlmg.manufacture_group_id = ").Append(lngManufactureGroupID).Append(")");
            // The comparison is strict, so a loss dated exactly at dtDate is left out. If nothing
            // matches, standard SQL makes SUM return NULL rather than 0.
            sb.Append(" AND (l.lost_date > ?)");

            DataObjectRow dorResult = null;
            try {
                // The date is bound as a parameter, while the group id is formatted into the text.
                dorResult = DataObjectRow.SelectSingle(sb.ToString(), new object[] { dtDate });
            } catch (Exception) {
                throw;
            }
            return dorResult;
        }

        #endregion Row Methods
    }
}
