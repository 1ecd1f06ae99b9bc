/*
 * Maps one row of the COMPANY table onto typed properties, each read and written through the base
 * indexer by column name. It also offers static select, insert, update and delete entry points
 * marked for data-source binding. A record is either built empty by the parameterless constructor
 * or loaded by id through the base SelectInternal. SelectAll returns Company objects, while
 * SelectToGridView returns a raw DataSet. Insert, Update and Delete pass the work to the inherited
 * instance methods, and ReadOnlyFields and PrimaryKeyFields both name the id column.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Text;

using Bridevan.Biblioteca.DatabaseLib;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    /// <summary>
    /// Company record; text getters map DBNull to an empty string so callers need no null checks.
    /// </summary>
    [DataObject]
    public class Company : PsicoDataObject
    {
        #region "Constructor"

        /// <summary>
        /// Passes the table name to the base class; the loading constructor chains here first, so
        /// the table name is set before any query runs.
        /// </summary>
        public Company()
            : base("COMPANY")
        {
        }

        public Company(Int64 lngID)
            : this()
        {
            // The id is an Int64, so the formatted WHERE clause holds only its digits and any
            // sign.
            string strSQL = string.Format("SELECT * FROM company WHERE id={0}", lngID);

            base.SelectInternal(strSQL);
        }

        #endregion

        #region "Properties"

        public Int64 Id
        {
            get
            {
                // Unlike the text getters, there is no DBNull check here, so a DBNull in ID makes
                // Convert.ToInt64 throw InvalidCastException.
                return Convert.ToInt64(this["ID"]);
            }
            set
            {
                this["ID"] = value;
            }
        }

        public String Name
        {
            get
            {
                if (this["NAME"] == DBNull.Value)
                    return "";

                // A direct cast, so a non-null value of any other type throws
                // InvalidCastException; Licence avoids this by using ToString.
                return (string)this["NAME"];
            }
            set
            {
                this["NAME"] = value;
            }
        }

        public int CompanyType
        {
            get
            {
                // -1 stands for a null company type.
                if (this["company_type"] == DBNull.Value)
                    return -1;

                // Read through Int16, so a stored value beyond the Int16 range overflows and
                // throws.
                return Convert.ToInt16(this["company_type"]);
            }
            set
            {
                // Stores the value as given, so assigning -1 writes -1 rather than turning it back
                // into DBNull.
                this["company_type"] = value;
            }
        }

        public String CNPJ
        {
            get
            {
                if (this["CNPJ"] == DBNull.Value)
                    return "";

                return (string)this["CNPJ"];
            }
            set
            {
                this["CNPJ"] = value;
            }
        }

        public String Licence
        {
            get
            {
                if (this["licence"] == DBNull.Value)
                    return String.Empty;

                // Uses ToString rather than a cast, so a non-string licence column is still
                // accepted.
                return this["licence"].ToString();
            }
            set
            {
                this["licence"] = value;
            }
        }

        public String Region
        {
            get
            {
                if (this["Region"] == DBNull.Value)
                    return "";

                return (string)this["Region"];
            }
            set
            {
                this["Region"] = value;
            }
        }

        public String Address
        {
            get
            {
                if (this["Address"] == DBNull.Value)
                    return "";

                return (string)this["Address"];
            }
            set
            {
                this["Address"] = value;
            }
        }

        public String City
        {
            get
            {
                if (this["City"] == DBNull.Value)
                    return "";

                return (string)this["City"];
            }
            set
            {
                this["City"] = value;
            }
        }

        public String Fone
        {
            get
            {
                if (this["Fone"] == DBNull.Value)
                    return "";

                return (string)this["Fone"];
            }
            set
            {
                this["Fone"] = value;
            }
        }

        public String Fax
        {
            get
            {
                if (this["Fax"] == DBNull.Value)
                    return "";

                return (string)this["Fax"];
            }
            set
            {
                this["Fax"] = value;
            }
        }

        #endregion

        #region "Methods"

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Company> SelectAll()
        {
            // Uses a blank Company only to run the query; the `as` cast yields null if
            // SelectInternal returns anything other than a List<Company>.
            return new Company().SelectInternal(new List<Company>(), "select * from Company") as List<Company>;
        }

        /// <summary>
        /// Search by Name for grid binding. Matching is built by SQLFormat.SuperLike from the find
        /// text, and the result is an untyped DataSet.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(string strFind)
        {
            StringBuilder sql = new StringBuilder();
            // Only the Name column takes part in the search.
            string[] fields = new string[] { "Name" };

            sql.Append(" SELECT * FROM Company ");
            sql.Append(" WHERE ").Append(SQLFormat.SuperLike(fields, strFind, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND));

            // Rows come back through DataObjectRow.DataSource, not SelectInternal, so they are not
            // wrapped in Company objects.
            return DataObjectRow.DataSource(sql.ToString());
        }

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static Company Insert(Company company)
        {
            // The `as` cast gives null if the base Insert returns an object that is not a Company.
            return company.Insert() as Company;
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static Company Update(Company company)
        {
            // Same pattern as Insert: the result of the base Update, or null if it is not a
            // Company.
            return company.Update() as Company;
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(Company company)
        {
            company.Delete();
        }

        /// <summary>
        /// Returns an empty Company whose table name is already set by the default constructor.
        /// </summary>
        public override DataObject CreateNew()
        {
            return new Company();
        }

        #endregion

        #region "PsicoDataObject Methods"

        protected override String[] ReadOnlyFields
        {
            // A new array is built on each read.
            get { return new string[] { "id" }; }
        }
        protected override String[] PrimaryKeyFields
        {
            get
            {
                // The key is the same column that the loading constructor filters on.
                return new String[] { "id" };
            }
        }

        #endregion
    }
}
