/*
 * Maps a row of the company table onto typed properties, each reading and writing one column
 * through the base class indexer. The constructor that takes an id loads a single row with a
 * parameterized query. The static methods, marked for an ObjectDataSource, return data sets or
 * lists, and pass insert, update and delete on to the instance's own methods. ID is the only
 * column named both as read-only and as primary key.
 */
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System;
using System.ComponentModel;
using System.Data;

namespace SoftwareERP.Lib.DataObjects
{
    [DataObject]
    public class Company : DataObject
    {
        /// <summary>
        /// Passes "COMPANY" to the base constructor; CreateNew uses this constructor to produce
        /// empty instances.
        /// </summary>
        public Company() : base("COMPANY")
        {
        }
        public Company(long lngCompanyID)
            : this()
        {
            // The id is bound to the ? placeholder through the parameter array, not joined into
            // the SQL text.
            String strSQL = "SELECT * FROM company WHERE id=?";
            Object[] arrParameters = {lngCompanyID}; 
            SelectInternal(strSQL, arrParameters);
        }

        public Int64 ID
        {
            // If the column holds DBNull, Convert.ToInt64 throws rather than returning 0.
            get { return Convert.ToInt64(this["ID"]); }
            set { this["ID"] = value; }
        }
        public String Name
        {
            // ToString turns a DBNull value into an empty string but would throw on a null
            // reference; the other text properties through WarningEmailSubject read the same way.
            get { return this["name"].ToString(); }
            set { this["name"] = value; }
        }

        public String Address
        {
            get { return this["address"].ToString(); }
            set { this["address"] = value; }
        }
        public String AdditionalAddress
        {
            get { return this["additional_address"].ToString(); }
            set { this["additional_address"] = value; }
        }
        public String Telephone
        {
            get { return this["telephone"].ToString(); }
            set { this["telephone"] = value; }
        }
        public String Email
        {
            get { return this["email"].ToString(); }
            set { this["email"] = value; }
        }
        public String Site
        {
            get { return this["site"].ToString(); }
            set { this["site"] = value; }
        }
        public String City
        {
            get { return this["city"].ToString(); }
            set { this["city"] = value; }
        }
        public String State
        {
            get { return this["state"].ToString(); }
            set { this["state"] = value; }
        }
        public String ZipCode
        {
            get { return this["zip_code"].ToString(); }
            set { this["zip_code"] = value; }
        }

        public String OrderEmailContent
        {
            get { return this["order_email_content"].ToString(); }
            set { this["order_email_content"] = value; }
        }
        public String OrderEmailSubject
        {
            get { return this["order_email_subject"].ToString(); }
            set { this["order_email_subject"] = value; }
        }
        public String RenewalEmailContent
        {
            get { return this["renewal_email_content"].ToString(); }
            set { this["renewal_email_content"] = value; }
        }
        public String RenewalEmailSubject
        {
            get { return this["renewal_email_subject"].ToString(); }
            set { this["renewal_email_subject"] = value; }
        }
        public String RecoveryEmailContent
        {
            get { return this["recovery_email_content"].ToString(); }
            set { this["recovery_email_content"] = value; }
        }
        public String RecoveryEmailSubject
        {
            get { return this["recovery_email_subject"].ToString(); }
            set { this["recovery_email_subject"] = value; }
        }

        public String WarningEmailContent
        {
            get { return this["warning_email_content"].ToString(); }
            set { this["warning_email_content"] = value; }
        }
        public String WarningEmailSubject
        {
            get { return this["warning_email_subject"].ToString(); }
            set { this["warning_email_subject"] = value; }
        }

        public String DiscountMessage
        {
            // Convert.ToString, unlike ToString, also returns an empty string for a null
            // reference, so this getter does not throw on either null form.
            get { return Convert.ToString(this["discount_message"]); }
            set { this["discount_message"] = value;}
        }
        public decimal DiscountMinValue
        {
            // Both null and DBNull read as 0, so a company with no minimum stored reports 0 rather
            // than throwing; a stored 150.5 reads back as 150.5m.
            get { return this["discount_min_value"] != null && this["discount_min_value"] != DBNull.Value ?
                Convert.ToDecimal(this["discount_min_value"]) : 0; }
            set { this["discount_min_value"] = value; }
        }
        public decimal DiscountPercent
        {
            get
            {
                return this["discount_percent"] != null && this["discount_percent"] != DBNull.Value ?
                    Convert.ToDecimal(this["discount_percent"]) : 0;
            }
            set { this["discount_percent"] = value; }
        }

        public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
        {
            return new Company();
        }
        protected override string[] ReadOnlyFields
        {
            get
            {
                // A new array is built on every read, so a caller that changes the returned array
                // does not affect later reads.
                string[] arrReadOnlyFiels = { "ID" };
                return arrReadOnlyFiels;
            }
        }
        protected override string[] PrimaryKeyFields
        {
            get
            {
                // Lists the same single column as ReadOnlyFields.
                string[] arrReadOnlyFiels = { "ID" };
                return arrReadOnlyFiels;
            }
        }

        #region "Static methods for the ObjectDataSource"

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectAll()
        {
            // Delegates with blnWithAll false, so no placeholder row is added.
            return SelectAll(false);
        }
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectAll(bool blnWithAll)
        {
            DataSet objDS = DataObjectRow.DataSource("select * from company order by name");
            //insert an "all" row at the top of the datatable
            if (blnWithAll)
            {
                // Only id and name are filled; the remaining columns keep the defaults the new row
                // was given.
                DataRow objDR = objDS.Tables[0].NewRow();
                objDR["id"] = -1;
                objDR["name"] = "Todas";
                // Inserting at index 0 after the query's order by name keeps the "all" entry
                // first, with id -1 as its marker.
                objDS.Tables[0].Rows.InsertAt(objDR, 0);
            }
            return objDS;
        }
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static System.Collections.Generic.List<Company> SelectByID(long lngID)
        {
            String strSQL = "select * from company where id=?";
            // A throwaway Company is created only to reach the instance SelectInternal; the cast
            // with as yields null if the result is not a List<Company>.
            return new Company().SelectInternal(new System.Collections.Generic.List<Company>(), strSQL, new object[] { lngID }) as System.Collections.Generic.List<Company>;
        }
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static System.Collections.Generic.List<Company> SelectByObject(Object objCompany)
        {
            String strSQL = "select * from company where id=?";
            // The argument goes through Convert.ToInt64, so a boxed int or the string "42" both
            // query id 42, and a null argument queries id 0.
            return new Company().SelectInternal(new System.Collections.Generic.List<Company>(), strSQL, new object[] { Convert.ToInt64(objCompany) }) as System.Collections.Generic.List<Company>;
        }
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectByFind(String strFindExpression)
        {
            String[] arrColumns = { "c.name", "c.city", "c.telephone", "c.email", "c.state" };
            // SQLFormat.SuperLike builds the WHERE clause from the find expression over five
            // columns, but only name, id, city and state are selected, so telephone and email can
            // match without being returned.
            String strSQL = "select c.name,c.id,c.city,c.state from company c where " + SQLFormat.SuperLike(arrColumns, strFindExpression, SQLFormat.EnumSQLLogic.AND, SQLFormat.EnumSQLLogic.OR);

            // Appended after the WHERE clause so the results are sorted by name.
            strSQL += " order by name ";

            return DataObjectRow.DataSource(strSQL);
        }
        [DataObjectMethod(DataObjectMethodType.Update)]
        public static void Update(Company objCompany)
        {
            // Forwards to the instance Update of the object the data source passes in; Insert and
            // Delete below follow the same pattern.
            objCompany.Update();
        }
        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static void Insert(Company objCompany)
        {
            objCompany.Insert();
        }
        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(Company objCompany)
        {
            objCompany.Delete();
        }
        #endregion
    }
}
