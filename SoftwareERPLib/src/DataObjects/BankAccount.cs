/*
 * Maps rows of the bank_account table to a typed object whose properties read and write columns
 * through the base DataObject indexer, with ID as the only key. The id constructor loads one row
 * through a positional ? parameter. The static members carry DataObjectMethod attributes so a
 * data-source control can call them, and the write methods forward to the instance methods of the
 * same name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;

using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace SoftwareERP.Lib.DataObjects
{
    [DataObject]
    public class BankAccount : DataObject
    {
        private const string _SqlTableName = "bank_account";

        public BankAccount()
            : base(_SqlTableName)
        { }

        /// <summary>
        /// Fills this instance from the row whose id matches, passing the value separately from the
        /// SQL text to fill the ? placeholder.
        /// </summary>
        public BankAccount(long lngBankAccountID)
            : this()
        {
            SelectInternal("SELECT * FROM bank_account WHERE id=?", lngBankAccountID);
        }
        // ID bigint primary key,
        // DESCRIPTION varchar(100),
        // bank_number bigint,
        // agency_number varchar(15),
        // account_number varchar(20)

        public long ID
        {
            // Convert.ToInt64 throws InvalidCastException when the column holds DBNull, so this
            // getter fails rather than returning 0 for a null ID.
            get { return Convert.ToInt64(this["ID"]); }
            set { this["ID"] = value; }
        }

        public string Description
        {
            get { return Convert.ToString(this["DESCRIPTION"]); }
            set { this["DESCRIPTION"] = value; }
        }

        public long BankNumber
        {
            get { return Convert.ToInt64(this["bank_number"]); }
            set { this["bank_number"] = value; }
        }

        public string AgencyNumber
        {
            get { return Convert.ToString(this["agency_number"]); }
            set { this["agency_number"] = value; }
        }

        public string AccountNumber
        {
            get { return Convert.ToString(this["account_number"]); }
            set { this["account_number"] = value; }
        }

        /// <summary>
        /// Returns a blank BankAccount, so code that holds only a DataObject can create another row
        /// of this concrete type.
        /// </summary>
        public override DataObject CreateNew()
        {
            return new BankAccount();
        }
        protected override string[] ReadOnlyFields
        {
            get { return new string[] { "ID" }; }
        }
        /// <summary>
        /// ID alone forms the key, which matches the id=? filter used by the constructor and the
        /// Select methods.
        /// </summary>
        protected override string[] PrimaryKeyFields
        {
            get { return new string[] { "ID" }; }
        }


        #region Métodos p\ criação de dataset's
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectAll()
        {
            DataSet objDataSet = DataObjectRow.DataSource("select * from bank_account");
            return objDataSet;
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<BankAccount> SelectByID(long lngID)
        {
            string strSql = "select * from bank_account where id=?";
            // The as cast yields null instead of throwing if SelectInternal hands back anything
            // other than a List<BankAccount>.
            return new BankAccount().SelectInternal(new List<BankAccount>(), strSql, lngID) as List<BankAccount>;
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<BankAccount> SelectByObject(object objBankAccount)
        {
            string strSql = "select * from bank_account where id=?";
            // The key arrives as object and goes through Convert.ToInt64, so a boxed int 7 and the
            // string "7" both query id=7, while null converts to 0.
            return new BankAccount().SelectInternal(new List<BankAccount>(), strSql, Convert.ToInt64(objBankAccount)) as List<BankAccount>;
        }

        /// <summary>
        /// SelectByFind, busca as contas bancárias cuja descrição corresponde à expressão informada
        /// </summary>
        /// <param name="strFindExpression"></param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectByFind(string strFindExpression)
        {
            string[] strFields = new string[] { "ba.description" };
            // SuperLike builds the whole WHERE condition over ba.description from the find
            // expression, using the two EnumSQLLogic values as its logic arguments.
            string strSql = "select * from bank_account ba where " +
                SQLFormat.SuperLike(strFields, strFindExpression, SQLFormat.EnumSQLLogic.And, SQLFormat.EnumSQLLogic.Or) ;
            
            strSql += " order by description ";
            return DataObjectRow.DataSource(strSql);
        }
        #endregion

        #region Métodos de atualização
        [DataObjectMethod(DataObjectMethodType.Update)]
        public static void Update(BankAccount objBankAccount)
        {
            // The static form lets a data-source control pass the bound object straight to the
            // instance Update; Insert and Delete below follow the same pattern.
            objBankAccount.Update();
        }

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static void Insert(BankAccount objBankAccount)
        {
            objBankAccount.Insert();
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(BankAccount objBankAccount)
        {
            objBankAccount.Delete();
        }
        #endregion
    }
}
