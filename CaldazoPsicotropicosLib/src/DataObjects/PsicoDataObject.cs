/*
 * Base for this library's data objects, passing each table name through to DataObject.
 */
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    public abstract class PsicoDataObject: DataObject
    {
        #region constructor

        public PsicoDataObject(string tableName): base(tableName) { }

        #endregion
    }
}
