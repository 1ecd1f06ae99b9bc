/*
 * Wraps one row of whichever table is named at construction, on top of the DataObject base, and
 * offers static helpers for ad hoc SQL. Each static helper builds a throwaway instance and passes
 * the work to one of the base class's SelectInternal or Internal* methods, so callers need no
 * instance for one-off queries. The primary key fields given to the constructor also serve as the
 * read-only fields. The indexer lowercases every field name before it reaches the base.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace Bridevan.Biblioteca.DatabaseLib.DataObject
{
    [System.ComponentModel.DataObject]
    public class DataObjectRow : DataObject
    {
        /// <summary>
        /// Both lists start empty, so instances built without key fields report no primary key and
        /// no read-only field to the base.
        /// </summary>
        private string[] mstrPrimaryKeyFields = new String[0];
        private string[] mstrReadOnlyFields = new String[0];

        public DataObjectRow(String strTableName)
            : base(strTableName)
        { }

        public DataObjectRow(String strTableName, String[] strPrimaryKeyFields)
            : base(strTableName)
        {
            mstrPrimaryKeyFields = strPrimaryKeyFields;
            // One array backs both lists, so each key field is also read-only.
            mstrReadOnlyFields = strPrimaryKeyFields;
        }

        public DataObjectRow()
            : base("GENERIC_TABLE")
        { }

        public override DataObject CreateNew()
        {
            // Only the table name carries over, so the new row starts with empty key and read-only
            // lists.
            return new DataObjectRow(mstrTableName);
        }

        public static List<DataObjectRow> Select(String strSQL, params object[] objParams)
        {
            return new DataObjectRow().SelectInternal(new List<DataObjectRow>(), strSQL, objParams) as List<DataObjectRow>;
        }

        public static DataObjectRow Select(long lngID, string strTable)
        {
            DataObjectRow objDataObject = new DataObjectRow(strTable);
            objDataObject["id"] = lngID;
            // The row is returned only when InternalSelect reports exactly 1; any other value
            // yields null.
            if (objDataObject.InternalSelect(lngID) == 1)
                return objDataObject;
            else
                return null;
        }

        public static DataObjectRow SelectSingle(String strSQL, params object[] objParams)
        {
            DataObjectRow objDataObject = new DataObjectRow();
            return objDataObject.SelectInternal(strSQL, objParams) as DataObjectRow;
        }

        public static void Delete(long lngID, string strTable)
        {
            DataObjectRow objDataObject = new DataObjectRow(strTable);
            // Only the key list is set, so "id" identifies the row to delete while the read-only
            // list stays empty.
            objDataObject.mstrPrimaryKeyFields = new string[] { "id" };
            objDataObject["id"] = lngID;

            objDataObject.Delete();
        }

        public static void Fill(DataSet objDataSet, string strTable, String strSQL, params Object[] objParams)
        {
            DataObjectRow objDataObject = new DataObjectRow("GENERICS_TABLE");
            objDataObject.InternalFill(objDataSet, strTable, strSQL, objParams);
        }

        public static bool HasRows(String strSQL, params object[] objParams)
        {
            DataObjectRow objDataObject = new DataObjectRow("GENERICS_TABLE");
            return objDataObject.InternalHasRows(strSQL, objParams);
        }

        public static DataSet DataSource(String strSQL, params Object[] objParams)
        {
            DataSet objDataSet = new DataSet();
            DataObjectRow objDataObject = new DataObjectRow("GENERICS_TABLE");
            // The result lands in a table called GENERICS_TABLE inside the new DataSet.
            objDataObject.InternalFill(objDataSet, "GENERICS_TABLE", strSQL, objParams);
            return objDataSet;
        }

        public static Object ExecuteScalar(String strSQL, params Object[] objParams)
        {
            return new DataObjectRow("GENERICS_TABLE").InternalExecuteScalar(strSQL, objParams);
        }

        public static long ExecuteNonQuery(String strSQL, params Object[] objParams)
        {
            return new DataObjectRow("GENERICS_TABLE").InternalExecuteNonQuery(strSQL, objParams);
        }

        public object this[string strField]
        {
            get
            {
                // Lowercasing makes "ID" and "id" reach the same entry in the base; a null name
                // throws NullReferenceException.
                return base[strField.ToLower()];
            }
            set
            {
                base[strField.ToLower()] = value;
            }
        }

        protected override string[] ReadOnlyFields
        {
            get
            {
                return mstrReadOnlyFields;
            }
        }

        protected override string[] PrimaryKeyFields
        {
            get
            {
                return mstrPrimaryKeyFields;
            }
        }

        public static List<DataObjectRow> Delete(string p)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
