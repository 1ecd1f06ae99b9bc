/*
 * A ListView that fills itself from a DataSet. Fields registered with AddColumnField decide which
 * columns appear and in what order. Assigning DataSource clears the view and rebuilds the columns,
 * with one item per row of the chosen table. Each item takes its subitems from the registered
 * fields and may take an icon index from IconField. ItemFill can adjust the item, and the item
 * keeps its DataRow in Tag. UpdateRow uses that Tag to find and refill items. Fields must be
 * registered before DataSource is set, because loading happens inside the setter.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TalnoZa.Security;

namespace TalnoZa.ListView {
    public class DataListView : System.Windows.Forms.ListView {
        public event DataListViewHandler ItemFill;

        /// <summary>
        /// Empty means no icon column. "NO_FIELD" means an icon column showing image 0 for every
        /// row. Any other value names the row field that holds the image index.
        /// </summary>
        private string mstrIconField = string.Empty;
        /// <summary>
        /// Registered columns in display order; UpdateItem indexes subitems by position in this
        /// list.
        /// </summary>
        private List<DataField> mobjColumnsList = new List<DataField>();
        private string mstrDataMember = string.Empty;
        private System.Data.DataSet mobjDataSource;

        /// <summary>
        /// Outside design mode, construction fails with InvalidProgramException unless the
        /// registration check reports valid.
        /// </summary>
        public DataListView() {
            if (!DesignMode && !Registration.Instance.IsValid) {
                throw new InvalidProgramException();
            }
        }

        /// <summary>
        /// Setting this reloads the whole view at once, so the columns and IconField must already
        /// be configured.
        /// </summary>
        public System.Data.DataSet DataSource {
            set {
                mobjDataSource = value;
                LoadData();
            }
        }

        public string IconField {
            set { mstrIconField = value; }
        }

        /// <summary>
        /// Clear removes columns as well as items, so each load starts from nothing. The finally
        /// makes EndUpdate run even when a field lookup or conversion throws, so drawing resumes.
        /// </summary>
        private void LoadData() {
            try {
                Clear();
                BeginUpdate();

                System.Data.DataTable objDataTable = GetDataTable();
                AddColumns(objDataTable);
                AddLines(objDataTable);
            } finally {
                EndUpdate();
            }
        }

        private void AddLines(System.Data.DataTable objDataTable) {
            // Items are built into an array sized to the row count and added in one AddRange call,
            // not one Add per row.
            ListViewItem[] objArrayItems = new ListViewItem[objDataTable.Rows.Count];
            int intIndex = 0;
            foreach (System.Data.DataRow objRow in objDataTable.Rows) {
                try {
                    ListViewItem objItem = new ListViewItem();
                    UpdateItem(objItem, objRow);
                    objArrayItems[intIndex++] = objItem;
                } catch (Exception e) {
                    throw e;
                }
            }
            Items.AddRange(objArrayItems);
        }

        /// <summary>
        /// Builds one item's subitems from a row. A subitem inserted at position 0 becomes the
        /// item's own text. With an icon column the fields are inserted from position 1, leaving
        /// position 0 under the icon column. Example with fields A and B and an icon: A goes to 1
        /// and B to 2.
        /// </summary>
        private void UpdateItem(ListViewItem objListViewItem, System.Data.DataRow objRow) {
            int intColumnIndexOffset = 0;
            if (mstrIconField != string.Empty) {
                // A DBNull icon field falls back to image 0. Convert.ToInt32 throws for a value
                // that is not numeric.
                if (mstrIconField == "NO_FIELD") {
                    objListViewItem.ImageIndex = 0;
                } else if (objRow[mstrIconField] != DBNull.Value) {
                    objListViewItem.ImageIndex =
                        Convert.ToInt32(objRow[mstrIconField]);
                } else {
                    objListViewItem.ImageIndex = 0;
                }
                intColumnIndexOffset = 1;
            }
            for (int intI = 0; intI < mobjColumnsList.Count; intI++) {
                ListViewItem.ListViewSubItem objSubItem =
                    new ListViewItem.ListViewSubItem();
                objSubItem.Text = string.Empty;
                // A DBNull field leaves the cell empty. An empty Format uses ToString. Otherwise
                // Format is a composite format string, so "{0:N2}" turns 1234.5 into 1,234.50 in a
                // culture that groups with commas.
                if (objRow[mobjColumnsList[intI].Field] != DBNull.Value) {
                    if (mobjColumnsList[intI].Format == string.Empty) {
                        objSubItem.Text =
                            objRow[mobjColumnsList[intI].Field].ToString();
                    } else {
                        objSubItem.Text =
                            String.Format(mobjColumnsList[intI].Format,
                            objRow[mobjColumnsList[intI].Field]);
                    }
                }
                // Naming the subitem after its field lets handlers look cells up by field name in
                // SubItems.
                objSubItem.Name = mobjColumnsList[intI].Field;
                objListViewItem.SubItems.Insert(intI + intColumnIndexOffset,
                    objSubItem);
            }
            // ItemFill fires after the cells are built but before Tag is set, so handlers read the
            // row from the event args.
            if (ItemFill != null) {
                ItemFill(this, new DataListViewArgs(objListViewItem, objRow));
            }
            // UpdateRow finds items by reference equality with this row.
            objListViewItem.Tag = objRow;
        }

        protected override void OnColumnClick(System.Windows.Forms.ColumnClickEventArgs e) {
            base.OnColumnClick(e);
        }

        /// <summary>
        /// The empty 24-pixel first column matches the offset that UpdateItem applies when
        /// IconField is set.
        /// </summary>
        private void AddColumns(System.Data.DataTable objDataTable) {
            if (mstrIconField != string.Empty) {
                Columns.Add("", 24);
            }
            foreach (DataField objDataField in mobjColumnsList) {
                Columns.Add(objDataField.Alias, objDataField.Width);
            }
        }

        /// <summary>
        /// Picks the table named by mstrDataMember when it is set, otherwise the first table. A
        /// missing name yields null, and a DataSet with no tables makes Tables[0] throw
        /// IndexOutOfRangeException.
        /// </summary>
        private System.Data.DataTable GetDataTable() {
            System.Data.DataTable objDataTable;
            if (mstrDataMember != string.Empty) {
                try {
                    objDataTable = mobjDataSource.Tables[mstrDataMember];
                } catch (Exception e) {
                    throw e;
                }
            } else {
                return mobjDataSource.Tables[0];
            }
            return objDataTable;
        }

        /// <summary>
        /// The format string is applied with String.Format to the field value, as in UpdateItem.
        /// </summary>
        public void AddColumnField(string strField,
            string strAlias,
            string strFormat,
            int intWidth) {
            mobjColumnsList.Add(new DataField(strField, strAlias,
                strFormat, intWidth));
        }

        /// <summary>
        /// Registers a field with no format, so its value is shown with ToString.
        /// </summary>
        public void AddColumnField(string strField,
            string strAlias,
            int intWidth) {
            mobjColumnsList.Add(
                new DataField(strField, strAlias, string.Empty, intWidth));
        }

        /// <summary>
        /// Rebuilds every item whose Tag is the very same object as the old row. Afterwards Tag
        /// points to the new row, so a later call must pass that row as the old one.
        /// </summary>
        public void UpdateRow(System.Data.DataRow objOldDataRow,
            System.Data.DataRow objNewDataRow) {
            foreach (ListViewItem objItem in Items) {
                if (objItem.Tag == objOldDataRow) {
                    UpdateItem(objItem, objNewDataRow);
                }
            }
        }

        /// <summary>
        /// One registered column: the row field to read, the header text (Alias), an optional
        /// format and the width in pixels. The constructor overwrites every initializer.
        /// </summary>
        private class DataField {
            public DataField(string strField,
                string strAlias, string strFormat, int intWidth) {
                Field = strField;
                Alias = strAlias;
                Width = intWidth;
                Format = strFormat;
            }

            public string Field = string.Empty;
            public string Alias = string.Empty;
            public string Format = string.Empty;
            public int Width = 100;
        }
    }
}
