/*
 * Shows a read-only table of lot numbers and quantities for one manufacture group. On a refresh
 * request, the given row's ID loads the group's details into the table, and filled items with zero
 * quantity turn red. The constructor hides the change, insert, remove and filter buttons.
 */
#region Using directives
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Data;

using Caldazo.Psicotropicos.Lib;
using Caldazo.Psicotropicos.Lib.DataObjects;

#endregion

namespace WinApp.Sections.SubSections
{
	public class ManufactureGroupSubTableControl : SubTableControl {

		private System.ComponentModel.IContainer components;

		protected override void Dispose( bool disposing )
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		public ManufactureGroupSubTableControl()
		{
			InitializeComponent();
			
			this.AddColumn("NUMBER","Número do Lote",null, 150);			
			this.AddColumn("PROD_LENGTH","Quantidade",null, 75);						

			this.IsChangeVisible = false;
			this.IsInsertVisible = false;
			this.IsRemoveVisible = false;
			this.IsFilterVisible = false;
		}


		protected override void OnRefreshTableRequest( string filter, DataRow row )
		{
			// The filter is ignored; row needs an "ID" value convertible to Int64.
			DataSet ds = ManufactureGroup.SelectToDetails(Convert.ToInt64(row["ID"]));
			this.FillTable(ds);

		}

		protected override void OnItemFill(ListViewItem item, DataRow dataRow) 
		{

			// DataRow lookup matches "PROD_LENGTH" case-insensitively; a DBNull quantity throws
			// here.
			if (Convert.ToDouble(dataRow["prod_length"]) == 0) 
			{
				item.ForeColor = Color.Red;
			}
		}
	}
}
