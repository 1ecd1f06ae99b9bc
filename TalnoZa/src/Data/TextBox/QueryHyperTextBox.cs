/*
 * Fills a hyper text box with paged, filtered items taken from a configured SQL query. The base
 * control asks for data through two overrides. The fill handler rewrites the query into a paged
 * SELECT with a limit, an offset, an optional LIKE filter and ordering by the text column, then
 * turns each row into an item. The length handler rewrites the same query into a COUNT of the
 * value column under the same filter. QuerySQL, DataFieldText, DataFieldValue and Limit are read
 * by both handlers, so they must be set before the control requests data.
 */
namespace TalnoZa.Data.TextBox {
    public class QueryHyperTextBox : HyperTextBox {
        #region Declarations

        /// <summary>
        /// Each keyword regex matches anywhere in the text regardless of case; a match's Index is
        /// its first occurrence.
        /// </summary>
        private static System.Text.RegularExpressions.Regex whereRegex = new System.Text.RegularExpressions.Regex("where", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        private static System.Text.RegularExpressions.Regex selectRegex = new System.Text.RegularExpressions.Regex("select", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        private static System.Text.RegularExpressions.Regex fromRegex = new System.Text.RegularExpressions.Regex("from", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

        private string mstrDataFieldValue = string.Empty;
        private string mstrDataFieldText = string.Empty;
        private string mstrQuerySQL = string.Empty;
        /// <summary>
        /// Rows per page, passed to SQLFormat.Limit on every fill; defaults to 20.
        /// </summary>
        private int mintLimit = 20; 
        #endregion

        #region Constructors
        public QueryHyperTextBox() {
            // Outside design mode, construction throws InvalidProgramException when
            // Security.Registration reports the instance as not valid.
            if (!base.DesignMode)
            {
                if(!Security.Registration.Instance.IsValid)
                {
                    throw new System.InvalidProgramException(); 
                }
            }
            this.InitializeComponent();
        }
        #endregion

        #region Methods

        protected override void OnCollectionFillRequired(CollectionFillRequireArgs e)
        {
            string strSQLBuffer = mstrQuerySQL;

            // Only the first "where" is replaced, and a closing parenthesis goes at the very end,
            // so "select a from t where x=1 or y=2" becomes "select a from t where ( x=1 or y=2)".
            // An appended AND filter then applies to the whole original condition.
            if(whereRegex.IsMatch(mstrQuerySQL))
            {
                strSQLBuffer = whereRegex.Replace(strSQLBuffer, "where (", 1);
                strSQLBuffer += ")";
            }

            // The text after this keyword follows the limit and offset, so "select a, b from t"
            // becomes " SELECT " + limit + offset + " a, b from t".
            int indexOfSelect = selectRegex.Match(strSQLBuffer).Index;

            System.Text.StringBuilder objSQLQuery = new System.Text.StringBuilder();
            objSQLQuery.Append(" SELECT ");
            objSQLQuery.Append(SQLFormat.Limit(mintLimit));
            objSQLQuery.Append(SQLFormat.OffSet(e.Offset));

            objSQLQuery.Append(strSQLBuffer.Substring(indexOfSelect + @"SELECT".Length));

            if(e.IsFilterOn)
            {
                // The rewrite above inserts a lowercase "where", so this check finds it in a
                // rewritten query and the filter is joined with AND; a query without a condition
                // gets WHERE.
                if(strSQLBuffer.IndexOf("where") < 0)
                {
                    objSQLQuery.Append(" WHERE ");
                }
                else
                {
                    objSQLQuery.Append(" AND ");
                }
                objSQLQuery.Append(SQLFormat.SuperLike(mstrDataFieldText, e.FilterText, SQLFormat.EnumSQLLogic.None));                 
            }

            // Sorting by the text column gives successive offsets the same row order to page
            // through.
            objSQLQuery.Append(" ORDER BY ").Append(mstrDataFieldText); 

            System.Data.DataSet objDs = Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow.DataSource(objSQLQuery.ToString());

            // The result row is indexed by the segment after the last dot, so "c.Name" becomes
            // "Name"; a name without a dot is used unchanged.
            string strNameDataFieldText = mstrDataFieldText;

            if(strNameDataFieldText.LastIndexOf(".") > -1)
            {
                strNameDataFieldText = strNameDataFieldText.Substring(strNameDataFieldText.LastIndexOf(".") + 1); 
            }

            string strNameDataFieldValue = mstrDataFieldValue;
            if(strNameDataFieldValue.LastIndexOf(".") > -1)
            {
                strNameDataFieldValue = strNameDataFieldValue.Substring(strNameDataFieldValue.LastIndexOf(".") + 1);
            }


            foreach(System.Data.DataRow objDr in objDs.Tables[0].Rows)
            {
                e.ItemsList.Add(new HyperTextItem(objDr[strNameDataFieldText].ToString(),objDr[strNameDataFieldValue].ToString()));
            }
        }

        protected override void OnLengthRequired(LengthRequiredArgs e)
        {
            string strSQLBuffer = mstrQuerySQL;

            if (whereRegex.IsMatch(mstrQuerySQL))
            {
                strSQLBuffer = whereRegex.Replace(strSQLBuffer, "where (", 1);
                strSQLBuffer += ")";
            }

            // Everything after the first "from" is kept, so "select a from t where x" becomes "
            // SELECT  COUNT(value) FROM  t where ( x)".
            int indexOfFrom = fromRegex.Match(strSQLBuffer).Index;

            System.Text.StringBuilder objSQLQuery = new System.Text.StringBuilder();
            objSQLQuery.Append(" SELECT ");
            objSQLQuery.Append(" COUNT(");
            objSQLQuery.Append(mstrDataFieldValue);
            objSQLQuery.Append(")"); 
            objSQLQuery.Append(" FROM ");
            
            objSQLQuery.Append(strSQLBuffer.Substring(indexOfFrom + @"FROM".Length));

            if (e.IsFilterOn)
            {
                if (strSQLBuffer.IndexOf("where") < 0)
                {
                    objSQLQuery.Append(" WHERE ");
                }
                else
                {
                    objSQLQuery.Append(" AND ");
                }
                objSQLQuery.Append(SQLFormat.SuperLike(mstrDataFieldText, e.FilterText, SQLFormat.EnumSQLLogic.None));
            }

            object objCount = Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow.ExecuteScalar(objSQLQuery.ToString()); 
            // A null scalar yields a length of 0; any other result is converted with
            // Convert.ToInt32.
            if(objCount != null)
            {
              e.ReturnLength = System.Convert.ToInt32(objCount);
              return;
            }
            e.ReturnLength = 0;


            
        }

        #endregion

        #region Properties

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

        public string QuerySQL
        {
            get
            {
                return mstrQuerySQL;
            }
            set
            {
                mstrQuerySQL = value;
            }
        }

        /// <summary>
        /// Returns an empty string when no item is selected.
        /// </summary>
        public string SelectedText
        {
            get
            {
                HyperTextItem obj = base.SelectedItem;
                if(obj != null)
                {
                    return obj.Text; 
                }
                return string.Empty; 
            }
        }

        /// <summary>
        /// Returns null when no item is selected; otherwise returns the selected item's Tag.
        /// </summary>
        public object SelectedValue
        {
            get
            {
                HyperTextItem obj = base.SelectedItem;
                if (obj != null)
                {
                    return obj.Tag;
                }
                return null; 
            }
        }

        /// <summary>
        /// Read on each fill request, so a new value takes effect from the next page fetched.
        /// </summary>
        public int Limit
        {
            get
            {
                return this.mintLimit;
            }
            set
            {
                mintLimit = value; 
            }
        }

        #endregion

        #region Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer container, when one exists, before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
