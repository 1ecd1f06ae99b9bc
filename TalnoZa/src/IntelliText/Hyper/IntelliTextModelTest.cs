/*
 * A sample model that serves fixed data. It registers Name and BornDate as search members. On each
 * fill request it adds those columns and writes 30 rows, three per pass with the pass index
 * appended to each name, and it ignores offset, length and search text. The count is always 3, and
 * lookup by id is left to the base class.
 */
using System;
using System.Data;

namespace TalnoZa.IntelliText.Hyper
{
    public class IntelliTextModelTest : IntelliTextModel
    {
        #region Constructors
        public IntelliTextModelTest()
            : base()
        {
            this.SearchMembers.Add("Name");
            this.SearchMembers.Add("BornDate");
        }
        #endregion


        #region Protected events
        protected override void OnFillRecordsByIdRequired(object value, DataSet dataSetToFill)
        {
            base.OnFillRecordsByIdRequired(value, dataSetToFill);
        }

        protected override void OnFillRecordsRequired(int offset, int length, string searchText, DataSet dataSetToFill)
        {
            // Columns are added on every call, so the supplied DataSet must already hold a
            // DEFAULT_TABLE_NAME table without these two columns.
            dataSetToFill.Tables[DEFAULT_TABLE_NAME].Columns.Add("Name", typeof(string));
            dataSetToFill.Tables[DEFAULT_TABLE_NAME].Columns.Add("BornDate", typeof(DateTime));

            for (int i = 0; i < 10; i++)
            {
                dataSetToFill.Tables[DEFAULT_TABLE_NAME].Rows.Add(new object[] { "Pedro Costa Lima Neto" + i, new DateTime(1984, 1, 20) });
                dataSetToFill.Tables[DEFAULT_TABLE_NAME].Rows.Add(new object[] { "Carlos Eduardo Mendes" + i, new DateTime(75, 7, 7) });
                dataSetToFill.Tables[DEFAULT_TABLE_NAME].Rows.Add(new object[] { "Rafael Souza Nunes" + i, new DateTime(90, 8, 28) });
            }
        }

        protected override int OnGetCount(string searchText)
        {
            return 3;
        }
        #endregion
    }
}
