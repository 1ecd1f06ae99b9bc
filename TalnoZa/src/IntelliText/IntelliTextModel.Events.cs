using System.Data;

namespace TalnoZa.IntelliText
{
    /// <summary>
    /// Hooks a model fills its data through: Select calls OnFillRecordsRequired, GetCount calls
    /// OnGetCount.
    /// </summary>
    public abstract partial class IntelliTextModel
    {
        #region Protected events
        protected abstract void OnFillRecordsRequired(int offset, int length, string searchText, DataSet dataSetToFill);

        protected abstract int OnGetCount(string searchText);

        protected virtual void OnFillRecordsByIdRequired(object value, DataSet dataSetToFill)
        {
        }
        #endregion
    }
}
