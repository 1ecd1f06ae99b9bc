/*
 * Maps the PRESCRIPTION table onto a data object: each property reads or writes one column through
 * the PsicoDataObject indexer, converting the stored value to the property type. The static
 * methods build SQL text and run it through the base class or DataObjectRow. They cover paging for
 * a grid, counts, lists, single-row reads and the Insert, Update and Delete wrappers, which call
 * the instance methods of the same name. GetPagesCount and the paged SelectToGridView share one
 * doctor join and one doctor-name filter, so the page count and the grid rows stay in step. Two
 * helpers work only on written prescriptions (prescription_type 1): one proposes the next number,
 * the other describes the latest one.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.ComponentModel;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects {
    /// <summary>
    /// The DataObject attribute and the DataObjectMethod attributes below let
    /// ObjectDataSource-style designers list this class and pick its Select, Insert, Update and
    /// Delete methods.
    /// </summary>
    [DataObject]
    public class Prescription : Psicotropicos.Lib.DataObjects.PsicoDataObject {

        #region Construtores

        public Prescription()
            : base("PRESCRIPTION") {
        }

        /// <summary>
        /// Formats the numeric ID into the SQL text and fills this instance's columns from the
        /// result through SelectInternal.
        /// </summary>
        public Prescription(long lngID)
            : this() {
            base.SelectInternal(string.Format("SELECT * FROM PRESCRIPTION WHERE ID={0}", lngID));
        }

        #endregion Construtores

        #region Propriedades

        public long Id {
            // If the indexer returns null, Convert.ToInt64 yields 0; GetFromLostManufactureGroup
            // in the related class relies on this kind of zero Id to signal that no row was found.
            get { return Convert.ToInt64(base["ID"]); }
            set { base["ID"] = value; }
        }

        public long DoctorId {
            get { return Convert.ToInt64(base["DOCTOR_ID"]); }
            set { base["DOCTOR_ID"] = value; }
        }

        public long CustomerId {
            get { return Convert.ToInt64(base["CUSTOMER_ID"]); }
            set { base["CUSTOMER_ID"] = value; }
        }

        /// <summary>
        /// GetNextWritePrescriptionNumber and the summary of GetLastWritePrescriptionData treat the
        /// value 1 as a written prescription.
        /// </summary>
        public long PrescriptionType {
            get { return Convert.ToInt64(base["PRESCRIPTION_TYPE"]); }
            set { base["PRESCRIPTION_TYPE"] = value; }
        }

        public DateTime PrescriptionDate {
            get { return Convert.ToDateTime(base["PRESCRIPTION_DATE"]); }
            set { base["PRESCRIPTION_DATE"] = value; }
        }

        /// <summary>
        /// Stored as text, but GetNextWritePrescriptionNumber parses it as a long to work out the
        /// next number.
        /// </summary>
        public string Number {
            get { return Convert.ToString(base["NUMBER"]); }
            set { base["NUMBER"] = value; }
        }

        public long UseType {
            get { return Convert.ToInt64(base["USE_TYPE"]); }
            set { base["USE_TYPE"] = value; }
        }

        #endregion Propriedades

        #region Methods
        /// <summary>
        /// Retorna a quantidade de páginas
        /// </summary>
        /// <param name="rowsPerPage"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public static int GetPagesCount(int rowsPerPage, string filter) {
            // This instance is created only because InternalExecuteScalar is an instance method.
            Prescription obj = new Prescription();

            StringBuilder sb = new StringBuilder();
            // The filter only searches the doctor name, and the d. prefix must match the alias
            // given to doctor in the join below.
            string[] strFields = { "d.name" };

            sb.Append(" SELECT COUNT(p.id) FROM ");
            sb.Append(" prescription p");
            // This is the same join as the paged SelectToGridView, so the count covers the same
            // rows the grid can page through.
            sb.Append("         LEFT JOIN doctor d ON (p.doctor_id = d.id)");
            sb.Append(" WHERE ").Append(SQLFormat.SuperLike(strFields, filter, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND));

            string strSQL = sb.ToString();
            int intRecords = Convert.ToInt32(obj.InternalExecuteScalar(strSQL));
            // The total record count and rowsPerPage are turned into a page count by the shared
            // helper, and the result is cast to int.
            int intPages = (int)DataObjectUtils.CalculatePagesCount(intRecords, rowsPerPage);

            return intPages;

        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(int offset, int length, string strFind) {
            StringBuilder sbSQL = new StringBuilder();
            string[] strFields = { "d.name"  };

            sbSQL.Append(" SELECT ");
            // The limit and offset fragments go between SELECT and the column list, so the
            // SQLFormat helpers must return text that is valid in that position.
            sbSQL.Append(SQLFormat.Limit(length));
            sbSQL.Append(SQLFormat.OffSet(offset));
            sbSQL.Append(" p.*,");
            // Each prescription row also carries its doctor's name as doctor_name, taken from the
            // left-joined doctor table.
            sbSQL.Append(" d.name as doctor_name,");
            sbSQL.Append(" d.id as docto_id");
            sbSQL.Append(" FROM ");
            sbSQL.Append(" prescription p");
            sbSQL.Append("         LEFT JOIN doctor d ON (p.doctor_id = d.id)");
            sbSQL.Append(" WHERE ").Append(SQLFormat.SuperLike(strFields, strFind, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND));

            DataSet dsResult = DataObjectRow.DataSource(sbSQL.ToString());

            return dsResult;
        }


        /// <summary>
        /// Unpaged overload that uses the same doctor-name filter but also restricts the rows to
        /// one customer.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(string strFind, long lngCustomerId) {
            StringBuilder sbSQL = new StringBuilder();

            string[] strFields = { "d.name" };

            sbSQL.Append(" SELECT ");
            sbSQL.Append(" p.*,");
            sbSQL.Append(" d.name as doctor_name,");
            sbSQL.Append(" d.id as docto_id");
            sbSQL.Append(" FROM ");
            sbSQL.Append(" prescription p");
            sbSQL.Append("         LEFT JOIN doctor d ON (p.doctor_id = d.id)");
            sbSQL.Append(" WHERE ");
            // The extra parentheses around the SuperLike fragment stop any OR inside it from
            // escaping the AND with the customer test; without them, a row could match by name
            // alone for any customer.
            sbSQL.Append("(");
            sbSQL.Append("(");
            sbSQL.Append(SQLFormat.SuperLike(strFields, strFind, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND));
            sbSQL.Append(") AND (p.customer_id = ?)");
            sbSQL.Append(")");

            // The customer ID is bound to the single ? placeholder and is not formatted into the
            // text.
            DataSet dsResult = DataObjectRow.DataSource(sbSQL.ToString(), new object[] { lngCustomerId });

            return dsResult;
        }

        /// <summary>
        /// Cópia exata da coluna na tabela passada no parâmetro 
        /// </summary>
        /// <param name="objOldDataRow"></param>
        /// <returns></returns>
        public static DataRow SelectRow(DataRow objOldDataRow) {
            // Reads the table again by the id column of the row passed in, so the caller gets the
            // current stored values, not the old row.
            string strSQL = "SELECT * FROM prescription WHERE id=?";
            DataSet dsResult = DataObjectRow.DataSource(strSQL, new object[] { objOldDataRow["id"] });

            // DataRowCollection throws IndexOutOfRangeException if no row has that id any more.
            return dsResult.Tables[0].Rows[0];
        }

        public static DataRow SelectRow(long lngPrescriptionId) {
            // Same read as the overload above, but the ID is formatted into the SQL text.
            string strSQL = String.Format("SELECT * FROM prescription WHERE id={0}", lngPrescriptionId);
            DataSet dsResult = DataObjectRow.DataSource(strSQL);

            return dsResult.Tables[0].Rows[0];
        }
        ///<summary>
        /// Retorna o número de registros totais que o objeto esta mapeando no banco de dados.
        ///</summary>	
        public static int GetCount() {
            Object objResult = new Prescription().InternalExecuteScalar("SELECT COUNT(ID) FROM prescription");
            return Convert.ToInt32(objResult);
        }

        ///<summary>
        /// Retorna o número de registros totais que o objeto esta mapeando no banco de dados, por meio de um like.
        ///</summary>	
        public static int GetCount(string strField, string strFindExpression) {
            StringBuilder sbSelect = new StringBuilder();

            sbSelect.Append("SELECT COUNT(ID) FROM prescription WHERE ");
            // Uses the single-field SuperLike overload, so only strField is searched.
            sbSelect.Append(SQLFormat.SuperLike(strField, strFindExpression));

            Object objResult = new Prescription().InternalExecuteScalar(sbSelect.ToString());
            return Convert.ToInt32(objResult);
        }

        public static List<Prescription> SelectLimited(int offset, int limit) {
            StringBuilder sbSelect = new StringBuilder();
            sbSelect.Append("SELECT ");
            // Paged list over the whole table with no filter; the limit and offset fragments sit
            // right after SELECT.
            sbSelect.Append(" ").Append(SQLFormat.Limit(limit));
            sbSelect.Append(SQLFormat.OffSet(offset));
            sbSelect.Append(" * FROM prescription");
            return new Prescription().SelectInternal(new List<Prescription>(), sbSelect.ToString()) as List<Prescription>;
        }

        public static List<Prescription> SelectWhere(string strField, string strFindExpression, int offset,
                int limit) {
            StringBuilder sbSelect = new StringBuilder();
            sbSelect.Append("SELECT ");
            sbSelect.Append(" ").Append(SQLFormat.Limit(limit));
            sbSelect.Append(SQLFormat.OffSet(offset));
            sbSelect.Append("* FROM prescription WHERE ");
            // The filter is appended after the limit and offset fragments, so paging applies to
            // the filtered rows.
            sbSelect.Append(SQLFormat.SuperLike(strField, strFindExpression));
            return new Prescription().SelectInternal(new List<Prescription>(), sbSelect.ToString()) as List<Prescription>;
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Prescription> SelectAll() {
            return new Prescription().SelectInternal(new List<Prescription>(), "select * from PRESCRIPTION") as List<Prescription>;
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Prescription> SelectAll(int intID) {
            // Because id is the only primary key field, the list holds at most one prescription.
            return new Prescription().SelectInternal(new List<Prescription>(), "select * from PRESCRIPTION where id =" + intID.ToString()) as List<Prescription>;
        }

        /// <summary>
        /// Insert new row in the database, and fills the dataobject with the field inserted
        /// and also the autoincrement value.
        /// </summary>
        /// <param name="p"><see cref="Caldazo.Psicotropicos.Lib.DataObjects.Prescription"/> 
        /// com os dados a serem inseridos.
        /// </param>
        /// <returns>
        /// A <see cref="Caldazo.Psicotropicos.Lib.DataObjects.Prescription"/>  com os valores atribuidos as constraints
        /// </returns>
        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static Prescription Insert(Prescription p) {
            // The base Insert returns a DataObject, so the result is cast back; per the summary it
            // now holds the auto-increment id.
            return (Prescription)p.Insert();
        }

        /// <summary>
        /// Update a row in the database
        /// </summary>
        /// <param name="p">
        /// Um objeto do tipo <see cref="Caldazo.Psicotropicos.Lib.DataObjects.Prescription"/> com os dados a serem atualizados.
        /// </param>
        /// <returns>
        /// A <see cref="Caldazo.Psicotropicos.Lib.DataObjects.Prescription"/> with the constraints 
        /// values.
        /// </returns>
        [DataObjectMethod(DataObjectMethodType.Update)]
        public static Prescription Update(Prescription p) {
            return (Prescription)p.Update();
        }

        /// <summary>
        /// Delete a row from the database
        /// </summary>
        /// <param name="p">
        /// Um objeto do tipo <see cref="Caldazo.Psicotropicos.Lib.DataObjects.Prescription"/> com os dados a serem deletados.
        /// </param>
        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(Prescription p) {
            p.Delete();
        }

        public override DataObject CreateNew() {
            return new Prescription();
        }

        /// <summary>
        /// The id is read-only for the base class, which fits the Insert summary saying the
        /// database assigns it.
        /// </summary>
        protected override string[] ReadOnlyFields {
            get { return new string[] { "id" }; }
        }

        protected override string[] PrimaryKeyFields {
            get { return new string[] { "id" }; }
        }

        /// <summary>
        /// Returns one row that combines the prescription columns with the doctor name from the
        /// left join.
        /// </summary>
        public static DataObjectRow Select(long lngPrescriptionID) {
            StringBuilder sb = new StringBuilder();
            sb.Append(" SELECT ");
            sb.Append(" p.*,");
            sb.Append(" d.name as doctor_name,");
            sb.Append(" d.id as docto_id");
            sb.Append(" FROM ");
            sb.Append(" prescription p");
            sb.Append("         LEFT JOIN doctor d ON (p.doctor_id = d.id)").Append(" where p.id = ").Append(lngPrescriptionID);


            DataObjectRow dorResult = null;
            try {
                dorResult = DataObjectRow.SelectSingle(sb.ToString());
            } catch (Exception) {
                // The rethrow with throw; keeps the original stack trace, so callers see any
                // SelectSingle failure unchanged.
                throw;
            }
            return dorResult;
        }

        /// <summary>
        /// Recupera sequência de numeração de receituário escrito
        /// </summary>
        /// <returns></returns>
        public static string GetNextWritePrescriptionNumber() {
            // Ordered by id descending, so the first value read is the id of the newest written
            // prescription.
            string strSQL = "SELECT id  FROM prescription WHERE prescription_type=1 order by id desc";
            object objResult = DataObjectRow.ExecuteScalar(strSQL);

            if ((objResult != null) && (objResult != DBNull.Value)) {
                // Loads that prescription to read its Number, because the next number follows from
                // the last stored number and not from the id.
                Prescription p = new Prescription(Convert.ToInt64(objResult));

                long lngNumber = 0;

                try {
                    // A Number that is not numeric leaves lngNumber at 0, so the result becomes
                    // "1". For example, "41" gives "42", while "A7" gives "1".
                    lngNumber = Convert.ToInt64(p.Number);
                } catch { }

                lngNumber += 1;
                return lngNumber.ToString();
            }

            // No written prescription exists yet, so numbering starts at 1.
            return "1";
        }

        /// <summary>
        /// Recupera os dados da última receita para o paciente
        /// Tipo de prescrição 1 - receituário escrito
        /// </summary>
        /// <param name="intPrescriptionType"></param>
        /// <returns></returns>
        public static string GetLastWritePrescriptionData(int intPrescriptionType) {
            // The || operator builds a single text value, such as the customer's name followed by
            // " ( receita:42 )" for number 42. The ordering by id descending puts the newest
            // prescription of the requested type first.
            string strSQL = "select c.name || ' ( receita:' ||  p.number || ' )' from customer c inner join prescription p on (p.customer_id=c.id) where p.PRESCRIPTION_TYPE = ?  order by p.id desc";
            object objResult = DataObjectRow.ExecuteScalar(strSQL, new object[] { intPrescriptionType });

            if ((objResult != null) && (objResult != DBNull.Value)) {
                return objResult.ToString();
            }

            // No prescription of that type exists, so an empty string is returned instead of null.
            return String.Empty;
        }

        #endregion Methods
    }
}
