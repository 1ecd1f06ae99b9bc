/*
 * Maps rows of the Collaborator table onto objects through the PsicoDataObject base, which keeps
 * column values behind an indexer and runs the SQL that the static helpers here build. Each static
 * query method creates a throwaway Collaborator only to reach the base's SelectInternal or
 * InternalExecuteScalar. Query methods that return rows pass in a fresh list, which comes back
 * cast to List<Collaborator>. The DataObject and DataObjectMethod attributes mark SelectAll,
 * Insert, Update and Delete for data-bound controls, and those four static methods just forward to
 * the instance methods of the base. The id column is listed both as primary key and as read-only.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.Utils;
using System.Data;
using System.Text;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject]
    public class Collaborator : PsicoDataObject
    {
        #region Construtores
        public Collaborator() : base("Collaborator") 
        {
        }

        /// <summary>
        /// Loads one row into this instance: the id is formatted into the SQL text, so 7 gives
        /// "SELECT * FROM Collaborator WHERE id=7". What the instance holds when no row matches is
        /// left to SelectInternal.
        /// </summary>
        public Collaborator(Int64 lngID) : this()
        {
            string strSQL = string.Format("SELECT * FROM Collaborator WHERE id={0}", lngID);
            base.SelectInternal(strSQL);
        }
        #endregion

        #region Properties
        public Int64 Id
        {
            // Convert.ToInt64 lets any numeric type the provider returns for ID read back as
            // Int64.
            get { return Convert.ToInt64(this["ID"]); }
            set { this["ID"] = value; }
        }
        #endregion
        #region Métodos

        /// <summary>
        /// Retorna o tamanho da tabela
        /// </summary>
        public static int GetCount()
        {
            // COUNT(ID) skips rows whose ID is NULL. The scalar goes through Convert.ToInt32,
            // which throws OverflowException for a count above Int32.MaxValue.
            object objCount = new Collaborator().InternalExecuteScalar("SELECT COUNT(ID) FROM Collaborator");
            return Convert.ToInt32(objCount);
        }

        /// <summary>
        /// Retorna o tamanho da tabela, utilizando um filtro para contagem
        /// </summary>
        public static int GetCount(string strField, string strFindExpression)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT COUNT(ID) FROM Collaborator WHERE ");
            // SuperLike's output is appended directly after WHERE, so it must be a complete
            // condition built from the field name and search text.
            sb.Append(SQLFormat.SuperLike(strField, strFindExpression, SQLFormat.EnumSQLLogic.AND));
            object objCount = new Collaborator().InternalExecuteScalar(sb.ToString());
            return Convert.ToInt32(objCount);
        }

        /// <summary>
        /// Limit and OffSet text goes between SELECT and the column list, and "* FROM" follows
        /// OffSet's output with no space added here. There is no ORDER BY, so which rows make up a
        /// page is left to the database.
        /// </summary>
        public static List<Collaborator> SelectLimited(int offset, int limit)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append(SQLFormat.Limit(limit));
            sb.Append(SQLFormat.OffSet(offset));
            sb.Append("* FROM Collaborator");
            // The as cast yields null rather than throwing if SelectInternal returns something
            // other than a List<Collaborator>.
            return new Collaborator().SelectInternal(new List<Collaborator>(), sb.ToString()) as List<Collaborator>;
        }

        public static List<Collaborator> SelectWhere(string strField, string strFindExpression, int offset, int limit)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            // Unlike SelectLimited, this adds an extra space before the limit text. Otherwise the
            // query is the same paged select with the SuperLike condition appended after WHERE.
            sb.Append(" ").Append(SQLFormat.Limit(limit));
            sb.Append(SQLFormat.OffSet(offset));
            sb.Append("* FROM Collaborator WHERE ");
            sb.Append(SQLFormat.SuperLike(strField, strFindExpression, SQLFormat.EnumSQLLogic.AND));
            return new Collaborator().SelectInternal(new List<Collaborator>(), sb.ToString()) as List<Collaborator>;
        }
        
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Collaborator> SelectAll()
        {
            return new Collaborator().SelectInternal(new List<Collaborator>(), "select * from Collaborator") as List<Collaborator>;
        }

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static Collaborator Insert(Collaborator m)
        {
            // The instance Insert's result is cast, so a return value that is not a Collaborator
            // comes back as null.
            return m.Insert() as Collaborator;
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static Collaborator Update(Collaborator m)
        {
            return m.Update() as Collaborator;
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(Collaborator m)
        {
            m.Delete();
        }

        public override DataObject CreateNew()
        {
            return new Collaborator();
        }
        #endregion

        #region Impl
        /// <summary>
        /// Lists id as the only read-only column and the only key column that the base class asks
        /// for.
        /// </summary>
        protected override string[] ReadOnlyFields
        {
            get {return new string[]{"id"}; }
        }

        protected override string[] PrimaryKeyFields
        {
            get {return new string[]{"id"}; }
        }
        #endregion

    }
}
