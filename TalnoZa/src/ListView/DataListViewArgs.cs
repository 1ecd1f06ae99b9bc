/*
 * Event data for DataListView.ItemFill. It carries the list item being filled and the DataRow it
 * came from, both read-only and set once in the constructor.
 */
using System;

namespace TalnoZa.ListView {
    public partial class DataListViewArgs:EventArgs {
        private System.Windows.Forms.ListViewItem mobjItem;
        private System.Data.DataRow mobjDataRow;

        public DataListViewArgs(System.Windows.Forms.ListViewItem item,
            System.Data.DataRow dataRow) {
            mobjItem = item;
            mobjDataRow = dataRow;
        }

        public System.Windows.Forms.ListViewItem Item {
            get { return mobjItem; }
        }

        public System.Data.DataRow Row {
            get { return mobjDataRow; }
        }
    }
}
