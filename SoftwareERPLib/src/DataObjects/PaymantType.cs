/*
 * Maps rows of the paymant_type table to a typed object keyed by ID, with properties that read and
 * write columns through the base indexer. Of the numeric columns, only DEADLINE is guarded against
 * DBNull. The static members look rows up by id or by a loosely typed key, search descriptions,
 * and forward writes to the instance, matching the pattern of the other data objects.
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
    public class PaymantType : DataObject
    {
        private const string _SqlTableName = "PAYMANT_TYPE";

        public PaymantType()
            : base(_SqlTableName)
        { }

        public PaymantType(long lngPaymantType)
            : this()
        {
            // Loads into this instance the single row whose id equals the argument, bound to the ?
            // placeholder.
            SelectInternal("select * from paymant_type where id=?", lngPaymantType);
        }
        // ID bigint primary key,
        // DESCRIPTION varchar(50) not null

        public long ID
        {
            get { return Convert.ToInt64(this["ID"]); }
            set { this["ID"] = value; }
        }

        public string Description
        {
            get { return Convert.ToString(this["DESCRIPTION"]); }
            set { this["DESCRIPTION"] = value; }
        }

        public string StringConfig
        {
            get { return Convert.ToString(this["STRING_CONFIG"]); }
            set { this["STRING_CONFIG"] = value; }
        }

        public int Deadline
        {
            get 
            {
                // An empty DEADLINE reads as 0, because Convert.ToInt32 would throw
                // InvalidCastException on DBNull.
                if (this["DEADLINE"] == System.DBNull.Value)
                {
                    return 0;
                }
                else
                {
                    return Convert.ToInt32(this["DEADLINE"]); 
                }
            }
            // The int is stored directly, so writing 0 saves 0 rather than clearing the column to
            // null.
            set { this["DEADLINE"] = value; }
        }

        public string UrlLogo
        {
            get { return Convert.ToString(this["URL_LOGO"]); }
            set { this["URL_LOGO"] = value; }
        }

        public long BankAccountID
        {
            // Unlike Deadline, this getter has no DBNull guard, so reading a row whose
            // bank_account_id is null throws InvalidCastException.
            get { return Convert.ToInt64(this["bank_account_id"]); }
            set { this["bank_account_id"] = value; }
        }



        public override DataObject CreateNew()
        {
            // Gives code that holds only a DataObject a blank PaymantType of the right concrete
            // type.
            return new PaymantType();
        }
        protected override string[] ReadOnlyFields
        {
            get { return new string[] { "ID" }; }
        }
        protected override string[] PrimaryKeyFields
        {
            // ID is both the sole key column and, in ReadOnlyFields, the only field marked
            // read-only.
            get { return new string[] { "ID" }; }
        }


        #region Métodos p\ criação de dataset's
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectAll()
        {
            DataSet objDataSet = DataObjectRow.DataSource("select * from paymant_type");
            return objDataSet;
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<PaymantType> SelectByID(long lngID)
        {
            string strSql = "select * from paymant_type where id=?";
            // The result is null rather than an exception if SelectInternal returns something that
            // is not a List<PaymantType>.
            return new PaymantType().SelectInternal(new List<PaymantType>(), strSql, lngID) as List<PaymantType>;
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<PaymantType> SelectByObject(object objPaymantType)
        {
            string strSql = "select * from paymant_type where id=?";
            // Convert.ToInt64 accepts any convertible key, so "12" and a boxed 12 both select
            // id=12, and a null argument queries id=0.
            return new PaymantType().SelectInternal(new List<PaymantType>(), strSql, Convert.ToInt64(objPaymantType)) as List<PaymantType>;
        }

        /// <summary>
        /// SelectByFind, busca os tipos de pagamento cuja descrição corresponde à expressão informada
        /// </summary>
        /// <param name="strFindExpression"></param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectByFind(string strFindExpression)
        {
            string[] strFields = new string[] { "p.description" };
            // SuperLike produces the condition on p.description from the find expression, combined
            // with the And and Or logic values it is given.
            string strSql = "select * from paymant_type p where " +
                SQLFormat.SuperLike(strFields, strFindExpression, SQLFormat.EnumSQLLogic.And, SQLFormat.EnumSQLLogic.Or) ;
            
            // Ordering by description keeps search results alphabetical for display.
            strSql += " order by description ";


            return DataObjectRow.DataSource(strSql);
        }
        #endregion

        #region Métodos de atualização
        [DataObjectMethod(DataObjectMethodType.Update)]
        public static void Update(PaymantType objPaymantType)
        {
            // The static wrapper exists so a data-source control can call Update with the bound
            // object; Insert and Delete work the same way.
            objPaymantType.Update();
        }

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static void Insert(PaymantType objPaymantType)
        {
            objPaymantType.Insert();
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(PaymantType objPaymantType)
        {
            objPaymantType.Delete();
        }
        #endregion
    }
}
