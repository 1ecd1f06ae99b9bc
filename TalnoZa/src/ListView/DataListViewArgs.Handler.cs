/*
 * Wraps a DataRow in event arguments for handlers of the DataListViewHandler delegate; the row is
 * a public field.
 */
using System;
using System.Data;

namespace TalnoZa.ListView
{
	public delegate void DataListViewHandler(object sender, DataListViewArgs e);

	/// <summary>
	/// Summary description for DataListViewArgs.
	/// </summary>
	public partial class DataListViewArgs : EventArgs
	{
		public DataListViewArgs(DataRow dr)
		{
			this.DataRow = dr; 
		}

		public DataRow DataRow;
	}
}
