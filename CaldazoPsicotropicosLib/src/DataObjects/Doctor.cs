/*
 * Maps rows of the DOCTOR table to Doctor objects whose properties read and write named columns
 * through the base indexer, and supplies static queries for data-bound grids and lookups. Queries
 * either build SQL text with SQLFormat helpers or pass values as positional ? parameters, whose
 * order must match the placeholders. Lookups by council state and register load one instance
 * through SelectInternal and count it as found when its Id is positive. Name searches strip
 * accents from each typed word with RemoveAccents, then match the words against names without
 * regard to case.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.Data;
using System.Text.RegularExpressions;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    /// <summary>
    ///     Represents for each doctor that prescript a medicine.
    /// </summary>
    [System.ComponentModel.DataObject]
    public class Doctor : PsicoDataObject
    {

        #region "Construtores"

        public Doctor()
            : base("DOCTOR")
        {
        }

        /// <summary>
        /// Loads the row whose ID equals lngId, bound as a positional parameter.
        /// </summary>
        public Doctor(long lngId)
            : this()
        {
            string objQuery = "SELECT * FROM DOCTOR WHERE ID = ?";
            base.SelectInternal(objQuery, lngId);
        }

        #endregion

        #region "Propriedades"

        public long Id
        {
            get
            {
                return Convert.ToInt64(this["ID"]);
            }
            set
            {
                this["ID"] = value;
            }
        }

        public string Name
        {
            get
            {
                // A NULL name reads as an empty string, so callers never receive DBNull; the other
                // text properties below follow the same pattern.
                if (this["NAME"] == DBNull.Value)
                    return "";
                return (string)this["NAME"];
            }
            set
            {
                this["NAME"] = value;
            }
        }

        public long ProfessionalRegister
        {
            get
            {
                // The numeric getters have no DBNull check, so if the column holds DBNull,
                // Convert.ToInt64 throws InvalidCastException.
                return Convert.ToInt64(this["PROFESSIONAL_REGISTER"]);
            }
            set
            {
                this["PROFESSIONAL_REGISTER"] = value;
            }
        }

        public string ProfessionalConcil
        {
            get
            {
                if (this["PROFESSIONAL_CONCIL"] == DBNull.Value)
                    return "";
                return (string)this["PROFESSIONAL_CONCIL"];
            }
            set
            {
                this["PROFESSIONAL_CONCIL"] = value;
            }
        }

        public string ConcilState
        {
            get
            {
                if (this["CONCIL_STATE"] == DBNull.Value)
                    return "";
                return (string)this["CONCIL_STATE"];
            }
            set
            {
                this["CONCIL_STATE"] = value;
            }
        }

        public string Register
        {
            get
            {
                if (this["REGISTER"] == DBNull.Value)
                    return "";
                return (string)this["REGISTER"];
            }
            set
            {
                this["REGISTER"] = value;
            }
        }
        #endregion

        #region "Select"

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Doctor> SelectAll()
        {
            // The as cast yields null rather than throwing if SelectInternal returns something
            // other than a List<Doctor>.
            return new Doctor().SelectInternal(new List<Doctor>(), "select * from DOCTOR") as List<Doctor>;
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Doctor> SelectAll(int intID)
        {
            return new Doctor().SelectInternal(new List<Doctor>(), "select * from DOCTOR where id =" + intID.ToString()) as List<Doctor>;
        }


        /// <summary>
        /// Builds one page for a grid. The Limit and OffSet fragments go right after SELECT, then
        /// SuperLike builds a WHERE over Name and PROFESSIONAL_REGISTER from strFind, and ordering
        /// by name keeps page boundaries in a fixed order.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(Int32 offset, int length, string strFind)
        {
            StringBuilder strQueryCreator = new StringBuilder();
            // Keep these fields in step with GetPagesCount, or the page count and the pages shown
            // will use different filters.
            string[] fields = { "Name", "PROFESSIONAL_REGISTER" };
            strQueryCreator.Append("SELECT ");
            strQueryCreator.Append(SQLFormat.Limit(length));
            strQueryCreator.Append(SQLFormat.OffSet(offset));
            strQueryCreator.Append(" * FROM doctor WHERE ").Append(
                SQLFormat.SuperLike(fields,
                    strFind,
                    SQLFormat.EnumSQLLogic.OR,
                    SQLFormat.EnumSQLLogic.AND));
            strQueryCreator.Append(" order by name");
            return DataObjectRow.DataSource(strQueryCreator.ToString());
        }

        /// <summary>
        /// Counts the doctors that match filter with the same SuperLike condition as
        /// SelectToGridView, then passes that total and rowsPerPage to
        /// DataObjectUtils.CalculatePagesCount.
        /// </summary>
        public static int GetPagesCount(int rowsPerPage, string filter)
        {
            // The instance only provides InternalExecuteScalar; it loads no row.
            Doctor d = new Doctor();
            StringBuilder strQueryCreator = new StringBuilder();
            string[] fields = { "Name", "PROFESSIONAL_REGISTER" };
            strQueryCreator.Append("SELECT COUNT(id) FROM doctor WHERE ")
                .Append(SQLFormat.SuperLike(fields,
                        filter,
                        SQLFormat.EnumSQLLogic.OR,
                        SQLFormat.EnumSQLLogic.AND));

            string strQuery = strQueryCreator.ToString();
            // COUNT returns a single value, so the scalar is converted straight to int.
            int TotalNumberOfRows = Convert.ToInt32(d.InternalExecuteScalar(strQuery));
            int pageCount = (int)DataObjectUtils.CalculatePagesCount(TotalNumberOfRows, rowsPerPage);

            return pageCount;
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView()
        {
            // Unpaged and unfiltered, with no ORDER BY, so row order is whatever the database
            // returns.
            return DataObjectRow.DataSource(
                "SELECT * FROM DOCTOR");
        }

        #endregion

        #region "Insert"

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static Doctor Insert(Doctor d)
        {
            // The cast to Doctor holds only if the base Insert returns a Doctor instance.
            return (Doctor)d.Insert();
        }

        public void InsertDoctor()
        {
            // Inserts with an explicit statement instead of the base Insert. ID is left out of the
            // column list, and the five values must follow the same order as the columns.
            string strCommandText = "INSERT INTO DOCTOR (NAME, PROFESSIONAL_REGISTER, PROFESSIONAL_CONCIL, CONCIL_STATE, REGISTER) " +
                "VALUES (?, ?, ?, ?, ?)";
            base.InternalExecuteNonQuery(strCommandText, this.Name, this.ProfessionalRegister, this.ProfessionalConcil, this.ConcilState, this.Register);
        }

        #endregion

        #region "Update"

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static Doctor Update(Doctor d)
        {
            return (Doctor)d.Update();
        }

        #endregion

        #region "Delete"

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(Doctor d)
        {
            d.Delete();
        }

        #endregion

        #region "Rotinas não padrões"

        public static DataRow SelectRow(DataRow objOldDataRow)
        {
            // Re-reads the row whose id matches the id column of objOldDataRow and returns the
            // fresh copy; if no row has that id, Rows[0] throws IndexOutOfRangeException.
            string strQuery = "SELECT * FROM DOCTOR WHERE ID = ?";
            DataSet dsDataSet = DataObjectRow.DataSource(strQuery, objOldDataRow["id"]);
            return dsDataSet.Tables[0].Rows[0];
        }
        #endregion

        #region "Sobrecargas"

        /// <summary>
        /// Não pode faltar.
        /// </summary>
        /// <returns></returns>
        public override DataObject CreateNew()
        {
            return new Doctor();
        }

        /// <summary>
        /// The base class is told that id is read-only and, in the next property, that id alone is
        /// the primary key.
        /// </summary>
        protected override string[] ReadOnlyFields
        {
            get
            {
                return new string[] { "id" };
            }
        }

        protected override string[] PrimaryKeyFields
        {
            get
            {
                return new string[] { "id" };
            }
        }

        #endregion

        #region rotinas adicionais

        /// <summary>
        /// Pages through doctors with one council state and register. uf and register bind to the
        /// two ? placeholders in that order, so reordering the WHERE clause means reordering the
        /// arguments too.
        /// </summary>
        public static DataSet SelectDatasetFromCRM(string uf, int register, int offset, int length)
        {
            StringBuilder strQueryCreator = new StringBuilder();

            strQueryCreator.Append("SELECT ");
            strQueryCreator.Append(SQLFormat.Limit(length));
            strQueryCreator.Append(SQLFormat.OffSet(offset));
            strQueryCreator.Append(" * FROM DOCTOR WHERE CONCIL_STATE = ?"
                + " AND PROFESSIONAL_REGISTER = ?");

            string strQuery = strQueryCreator.ToString();
            return DataObjectRow.DataSource(strQuery, uf, register);
        }

        /// <summary>
        /// Each string is one group written in upper case, and its first letter is the plain
        /// replacement for every letter in the group.
        /// </summary>
        private static readonly string[] ACCENTS = {
                                                       "AÀÁÃÄÂ", 
                                                       "EÉÊË", 
                                                       "IÍÎÏ", 
                                                       "OÓÔÖÕ", 
                                                       "UÚÛÜ", 
                                                       "CÇ"
                                                   };

        /// <summary>
        /// Rebuilds input one char at a time. It looks up the upper-case form of the char in each
        /// ACCENTS group, and a hit is replaced by that group's first letter in the original char's
        /// case. For example, 'ã' upper-cases to 'Ã', which is in the first group, so it becomes
        /// 'a'; 'ç' becomes 'c'. Chars found in no group, such as digits or 'b', are copied
        /// unchanged.
        /// </summary>
        private static string RemoveAccents(string input)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in input)
            {
                bool hasAccents = false;
                // i is declared outside the loop because, after break, it still indexes the
                // matched group.
                int i;

                for (i = 0; i < ACCENTS.Length; i++)
                {
                    if (ACCENTS[i].IndexOf(Char.ToUpper(c)) != -1)
                    {
                        hasAccents = true;
                        break;
                    }
                }

                if (hasAccents)
                {
                    // The case is taken from the original char, because the lookup used its
                    // upper-case form.
                    if (Char.IsLower(c))
                    {
                        sb.Append(Char.ToLower(ACCENTS[i][0]));
                    }
                    else
                    {
                        sb.Append(Char.ToUpper(ACCENTS[i][0]));
                    }
                }
                else
                {
                    sb.Append(c);
                }
            }

            return sb.ToString();
        }

        ///<summary>
        /// Regex that matches each word (a run of non white-space chars).
        ///</summary>	
        private static Regex objSplitRegex = new Regex(@"(?<word>[^\s$]+)",
                                                        RegexOptions.Compiled
                                                        | RegexOptions.Singleline
                                                        | RegexOptions.IgnoreCase);

        /// <summary>
        /// Searches doctors of one council state whose names contain every word of name, ignoring
        /// case. Each word loses its accents, is wrapped as %word% and becomes one LIKE ?
        /// condition, and the conditions are joined by AND. For "José Silva" the parameters are uf,
        /// "%Jose%" and "%Silva%", matching the three placeholders in order. The query text fixes
        /// the window at FIRST 15 SKIP 0.
        /// </summary>
        public static DataSet SelectDatasetFromName(string uf, string name, int offset, int length)
        {
            StringBuilder strQueryCreator = new StringBuilder();
            List<object> parameters = new List<object>();

            bool hasWhereClause = false;
            strQueryCreator.Append("SELECT FIRST 15 SKIP 0 DOCTOR.* ");
            strQueryCreator.Append("FROM DOCTOR ");
            strQueryCreator.Append("WHERE ");
            strQueryCreator.Append("DOCTOR.CONCIL_STATE = ? AND ");
            // uf is added first because its placeholder comes before every name placeholder.
            parameters.Add(uf);
            // A name with no words puts "1=1" inside the parentheses, so only the state filters.
            strQueryCreator.AppendFormat("(");
            // A word is a run of chars that are neither whitespace nor '$'. A null name makes
            // Regex.Matches throw ArgumentNullException.
            foreach (Match m in objSplitRegex.Matches(name))
            {
                string word = m.Groups["word"].Value;
                word = RemoveAccents(word);

                // hasWhereClause records that a condition has already been written, so AND goes
                // only between conditions and never before the first one.
                if (hasWhereClause)
                {
                    strQueryCreator.AppendFormat(" AND ");
                }
                strQueryCreator.Append("(UPPER(DOCTOR.NAME) LIKE UPPER(?))");
                parameters.Add("%" + word + "%");
                hasWhereClause = true;
            }
            if (!hasWhereClause)
            {
                strQueryCreator.Append("1=1");
            }
            strQueryCreator.Append(") ");
            strQueryCreator.Append("ORDER BY DOCTOR.NAME");

            string strQuery = strQueryCreator.ToString();
            return DataObjectRow.DataSource(strQuery, parameters.ToArray());
        }

        /// <summary>
        ///     Obtém um objeto Doctor from Crm
        /// </summary>
        /// <param name="strCouncilState"></param>
        /// <param name="lngProfessionalRegister"></param>
        /// <returns>Type Null se ele não encontrar nada.
        /// type Doctor se for encontrado o registro </returns>
        public static object GetFromCRM(string strCouncilState, long lngProfessionalRegister)
        {
            Doctor d = new Doctor();
            d.SelectInternal("SELECT * FROM DOCTOR WHERE CONCIL_STATE=? and  PROFESSIONAL_REGISTER=?",
                        strCouncilState,
                        lngProfessionalRegister);
            // Found is judged by a positive Id after SelectInternal. The return type is object, so
            // callers must cast the result to Doctor.
            if (d.Id > 0)
            {
                return d;
            }
            return null;

        }

        /// <summary>
        ///     Obtém um objeto Doctor from Documents
        /// </summary>
        /// <param name="strCouncilState"></param>
        /// <param name="lngProfessionalRegister"></param>
        /// <returns>Type Null se ele não encontrar nada.
        /// type Doctor se for encontrado o registro </returns>
        public static Doctor GetFromDocuments(string strProfessionalConcil,
            string strCouncilState,
            long lngProfessionalRegister)
        {
            Doctor d = new Doctor();
            d.SelectInternal("SELECT * FROM DOCTOR WHERE CONCIL_STATE=?" +
                        " and  PROFESSIONAL_REGISTER=? AND PROFESSIONAL_CONCIL=?",
                        strCouncilState,
                        lngProfessionalRegister,
                        strProfessionalConcil);
            // Uses the same found test as GetFromCRM, but the council must also match. The
            // arguments follow the placeholder order of state, register and council, not the order
            // of the method's parameters.
            if (d.Id > 0)
            {
                return d;
            }
            return null;

        }
        #endregion
    }
}
