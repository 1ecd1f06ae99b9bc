/*
 * Loads a HyperTextBox's items from one database table by building SQL text in the two fill hooks
 * that the base class calls only when CollectionBehavior is Complex. The field's default is
 * Simple, so these overrides do not run until that property is changed. DataTable names the table,
 * DataFieldText the column that is shown, filtered and sorted on, and DataFieldValue the second
 * column read. Limit and the request's Offset are passed to SQLFormat for each fetch.
 * OnLengthRequired counts the rows that match the same filter, and SelectedText and SelectedValue
 * read back the current base selection.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Data;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace TalnoZa.Data.TextBox
{
    public class DataHyperTextBox : HyperTextBox
    {
        /// <summary>
        /// Created in InitializeComponent and disposed in Dispose(bool) only when disposing is
        /// true.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public string DataFieldValue
        {
            get
            {
                return mstrDataFieldValue;
            }
            set
            {
                mstrDataFieldValue = value;
            }
        }

        public string DataFieldText
        {
            get
            {
                return mstrDataFieldText;
            }
            set
            {
                mstrDataFieldText = value;
            }
        }

        public string DataTable
        {
            get
            {
                return mstrDataTable;
            }
            set
            {
                mstrDataTable = value;
            }
        }

        /// <summary>
        /// Reads the base SelectedItem once and returns its Text, or an empty string rather than
        /// null when nothing is selected.
        /// </summary>
        public string SelectedText
        {
            get
            {
                HyperTextItem item = SelectedItem;

                if (item != null)
                    return item.Text;

                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the selected item's Tag, or null when nothing is selected, so callers must
        /// handle null.
        /// </summary>
        public object SelectedValue
        {
            get
            {
                HyperTextItem item = SelectedItem;

                if (item != null)
                    return item.Tag;

                return null;
            }
        }


        string mstrDataFieldValue = string.Empty;
        string mstrDataFieldText = string.Empty;
        string mstrDataTable = string.Empty;
        /// <summary>
        /// Row cap handed to SQLFormat.Limit on every fill request; it defaults to 20.
        /// </summary>
        int mintLimit = 20;
        

        /// <summary>
        /// Outside design mode this throws InvalidProgramException unless
        /// Registration.Instance.IsValid is true, and the base constructor has already made the
        /// same check.
        /// </summary>
        public DataHyperTextBox()
        {
            if (!this.DesignMode)
            {
                if (!TalnoZa.Security.Registration.Instance.IsValid) throw new InvalidProgramException();
            }
            InitializeComponent();
        }

        /// <summary>
        /// Produces " SELECT &lt;limit&gt;&lt;offset&gt;&lt;text&gt;,&lt;value&gt; FROM
        /// &lt;table&gt; [WHERE &lt;filter&gt;] ORDER BY &lt;text&gt;". The SQLFormat limit and
        /// offset fragments sit between SELECT and the column list, so their output must be valid
        /// in that position.
        /// </summary>
        protected override void OnCollectionFillRequired(CollectionFillRequireArgs e)
        {
            System.Text.StringBuilder strBuilder = new StringBuilder();

            strBuilder.Append(" SELECT ");
            strBuilder.Append(SQLFormat.Limit(mintLimit));
            strBuilder.Append(SQLFormat.OffSet(e.Offset));
            
            strBuilder.Append(mstrDataFieldText);

            strBuilder.Append(",");
            strBuilder.Append(mstrDataFieldValue);
            strBuilder.Append(" FROM ");

            strBuilder.Append(mstrDataTable);

            // The filter applies to the text column only, the same condition that OnLengthRequired
            // uses, so the count and the fetched rows describe the same set.
            if (e.IsFilterOn)
            {
                strBuilder.Append(" WHERE ").Append(SQLFormat.SuperLike(mstrDataFieldText, e.FilterText));
            } 
            // Sorting on the text column keeps pages fetched at different offsets in a stable
            // order.
            strBuilder.Append(" ORDER BY  ").Append(mstrDataFieldText);

            DataSet ds = DataObjectRow.DataSource(strBuilder.ToString());

            // Only the first table of the DataSet is read. Column 0 is the text field and column 1
            // the value field, given in that order to the HyperTextItem constructor; a DBNull cell
            // becomes an empty string through ToString.
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                e.ItemsList.Add(new HyperTextItem(row[0].ToString(), row[1].ToString()));
            }
        }

        /// <summary>
        /// Asks for the total number of matching rows with COUNT(&lt;value field&gt;), which in SQL
        /// skips rows whose value column is NULL. No limit or offset is applied because the whole
        /// total is wanted.
        /// </summary>
        protected override void OnLengthRequired(LengthRequiredArgs e)
        {
            System.Text.StringBuilder strBuilder = new StringBuilder();

            strBuilder.Append(" SELECT ");

            strBuilder.Append(" COUNT(");
            strBuilder.Append(mstrDataFieldValue);
            strBuilder.Append(")");
            strBuilder.Append(" FROM ");

            strBuilder.Append(mstrDataTable);

            if (e.IsFilterOn)
            {
                strBuilder.Append(" WHERE ").Append(SQLFormat.SuperLike(mstrDataFieldText, e.FilterText));
            }

            object scalarValue = DataObjectRow.ExecuteScalar(strBuilder.ToString());

            // A null scalar is reported as 0. Convert.ToInt32 accepts whatever numeric type the
            // provider returns for COUNT, such as a long.
            if (scalarValue != null)
            {
                e.ReturnLength = Convert.ToInt32(scalarValue);
            }
            else
            {
                e.ReturnLength = 0;
            }
        }

        /// <summary>
        /// Not validated; whatever is stored goes straight into the next query's limit fragment.
        /// </summary>
        public int Limit
        {
            get 
            {
                return mintLimit; 
            }

            set 
            { 
                mintLimit = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }

}
