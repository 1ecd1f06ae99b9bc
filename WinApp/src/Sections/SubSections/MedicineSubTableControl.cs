/*
 * Shows one product's stock movements as a running balance anchored on the last inventory count.
 * On refresh it reads the inventory quantity and date, then walks the SelectToDetailsAbove rows
 * forward from that count. It appends a synthetic inventory row, walks the SelectToDetailsBelow
 * rows backward from the same count, and appends copies of them. The inventory date is kept in
 * dtInventoryDate so OnItemFill can gray rows dated on or before it and color the rest by
 * operation type.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace WinApp.Sections.SubSections
{
	public class MedicineSubTableControl : SubTableControl
	{
		/// <summary>
		/// Holds the inventory date used by the last refresh, or DateTime.MinValue when there is no
		/// inventory; OnItemFill reads it.
		/// </summary>
		DateTime mdtInventoryDate;

		#region Designer

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList imageListIcon;

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MedicineSubTableControl));
			this.imageListIcon = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// imageListIcon
			// 
			this.imageListIcon.Images.AddStrip((System.Drawing.Image)(resources.GetObject("imageListIcon.ImageStream")));
			this.imageListIcon.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListIcon.Images.SetKeyName(0, "movimentation-16-yellow.png");
			this.imageListIcon.Images.SetKeyName(1, "movimentation-16-green.png");
			this.imageListIcon.Images.SetKeyName(2, "movimentation-16-red.png");
			this.imageListIcon.Images.SetKeyName(3, "movimentation-16-yellow.png");
			this.imageListIcon.Images.SetKeyName(4, "movimentation-16-blue.png");
			// 
			// MedicineSubTableControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "MedicineSubTableControl";
			this.Size = new System.Drawing.Size(602, 250);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion//Designer

		public DateTime dtInventoryDate
		{
			get { return mdtInventoryDate; }
			set { mdtInventoryDate = value; }
		}//public DateTime dtInventoryDate

		public MedicineSubTableControl()
		{
			InitializeComponent();

			
			// OPERATION_TYPE chooses the row icon; the table is read-only, so printing is the only
			// action left visible.
			SetImageIconField("OPERATION_TYPE"	, imageListIcon);
			AddColumn("OPERATION_DATE"			, "Data"			, "{0:dd/MM/yy}"	, 60);
			AddColumn("OPERATION"				, "Histórico"		, null				, 200);
			AddColumn("DOCUMENT_NUMBER"			, "Nº Doc"			, null				, 80);
			AddColumn("PRODUCT_NAME"			, "Medicamento"		, null				, 90);
			AddColumn("MANUFACTURE_GROUP_NUMBER", "Lote"			, null				,	50);
			AddColumn("PREVIOUS_LENGTH"			, "Quant Ant"		, null				,	65);
			AddColumn("PRODUCT_LENGTH"			, "Quant"			, null				,	50);
			AddColumn("CURRENT_LENGTH"			, " Quant Atual"	, null				,	80);

			IsChangeVisible	= false;
			IsInsertVisible	= false;
			IsRemoveVisible	= false;
			IsFilterVisible	= false;
			IsPrintVisible	= true;
		}//public MedicineSubTableControl()

		protected override void OnRefreshTableRequest(string filter, DataRow row)
		{
			lngProductID	= Convert.ToInt64(row["ID"]);
			strProductName	= row["PRODUCT_NAME"].ToString();
			double dblInput = 0;
			double dblCurrentLength = 0;
			// dblInput holds the running balance and dblCurrentLength keeps the counted quantity
			// for the inventory row and for the second walk. Both stay 0 and the date stays
			// MinValue when the inventory Id is 0 or the product's counted quantity is 0.
			Inventory objInventory = Inventory.SelectInventoryDetails();
			DateTime dtInventoryDate = DateTime.MinValue;

			if (objInventory.Id != 0)
			{
				RelInventoryManufactureGroup objRelInventoryManufactureGroup = RelInventoryManufactureGroup.SelectToDetailsProduct(objInventory.Id, Convert.ToInt64(row["ID"]), -1);
				if (objRelInventoryManufactureGroup.ProductLength != 0)
				{
					dblInput = Convert.ToDouble(objRelInventoryManufactureGroup.ProductLength);
					dblCurrentLength = Convert.ToDouble(objRelInventoryManufactureGroup.ProductLength);
				}//if (objRelInventoryManufactureGroup.ProductLength != 0)
				dtInventoryDate = Convert.ToDateTime(objInventory.InventoryDate);
			}//if (objInventory.Id != 0)
			// A local variable with the same name shadows the property, so "this." is required to
			// store the date where OnItemFill reads it.
			this.dtInventoryDate = dtInventoryDate;

			DataSet dtsData = ViewMedicine.SelectToDetailsAbove(Convert.ToInt64(row["ID"]), dtInventoryDate, -1);
			dtsData.Tables[0].Columns.Add("PREVIOUS_LENGTH");//Longitude Anterior
			dtsData.Tables[0].Columns.Add("CURRENT_LENGTH");//Longitude Atual

			int intRow;
			// Rows are walked from last to first, starting at the inventory quantity. Example:
			// with an inventory of 10, if the last row is an entry of 5, it gets previous 10 and
			// current 15; the row above it, an exit of 3, gets previous 15, current 12 and shows
			// -3.
			for (intRow = dtsData.Tables[0].Rows.Count - 1; intRow >= 0; intRow--)
			{
				DataRow rowTemp = dtsData.Tables[0].Rows[intRow];
				rowTemp["PREVIOUS_LENGTH"] = dblInput;

				// Type 1 adds to the balance; every other type subtracts and has its quantity
				// negated for display.
				if (Convert.ToDouble(rowTemp["OPERATION_TYPE"]) == 1)//Entrada
					rowTemp["CURRENT_LENGTH"] = dblInput + Convert.ToDouble(rowTemp["PRODUCT_LENGTH"]);
				else
				{
					rowTemp["CURRENT_LENGTH"] = dblInput - Convert.ToDouble(rowTemp["PRODUCT_LENGTH"]);
					rowTemp["PRODUCT_LENGTH"] = Convert.ToDouble(rowTemp["PRODUCT_LENGTH"]) * -1;
				}//if (Convert.ToDouble(rowTemp["OPERATION_TYPE"]) == 1) //entrada

				dblInput = Convert.ToDouble(rowTemp["CURRENT_LENGTH"]);
			}//for (; intRow >= 0; intRow--)

			// The inventory row is appended after all of the above rows, so it sits at the
			// boundary between the two result sets.
			intRow = dtsData.Tables[0].Rows.Count;
			dtsData.Tables[0].Rows.Add();
			DataRow rowInventory				= dtsData.Tables[0].Rows[intRow];
			rowInventory["OPERATION_DATE"]		= dtInventoryDate;
			rowInventory["OPERATION"]			= "INVENTÁRIO INICIAL";
			rowInventory["DOCUMENT_NUMBER"]		= "-----";
			rowInventory["PRODUCT_NAME"]		= "-----";
			rowInventory["MANUFACTURE_GROUP_NUMBER"] = "-----";
			// The row starts from 0 and shows the whole counted quantity as its movement; type 5
			// makes it blue and keeps it out of the graying in OnItemFill.
			rowInventory["PREVIOUS_LENGTH"]		= "0";
			rowInventory["PRODUCT_LENGTH"]		= dblCurrentLength;
			rowInventory["CURRENT_LENGTH"]		= dblCurrentLength;
			rowInventory[0]						= 1;
			rowInventory["OPERATION_TYPE"]		= "5";
			rowInventory[1]						= 1;
			rowInventory[9]						= dtInventoryDate;
			rowInventory[10]					= 1;

			// These rows are also walked from last to first from the inventory quantity, but each
			// movement is undone: entries subtract and are negated, other types add. Example: with
			// an inventory of 10, a last row that is an entry of 4 gives previous 10, current 6,
			// shown as -4; the next row up, an exit of 2, gives previous 6, current 8.
			DataSet dtsDataBelow = ViewMedicine.SelectToDetailsBelow(Convert.ToInt64(row["ID"]), dtInventoryDate, -1);
			dtsDataBelow.Tables[0].Columns.Add("PREVIOUS_LENGTH");//Longitude Anterior
			dtsDataBelow.Tables[0].Columns.Add("CURRENT_LENGTH");//Longitude Atual

			dblInput = dblCurrentLength;
			for (int intRowBelow = dtsDataBelow.Tables[0].Rows.Count - 1; intRowBelow >= 0; intRowBelow--)
			{
				DataRow rowTemp = dtsDataBelow.Tables[0].Rows[intRowBelow];

				rowTemp["PREVIOUS_LENGTH"] = dblInput;

				if (Convert.ToDouble(rowTemp["OPERATION_TYPE"]) == 1)//Entrada
				{
					rowTemp["CURRENT_LENGTH"] = dblInput - Convert.ToDouble(rowTemp["PRODUCT_LENGTH"]);
					rowTemp["PRODUCT_LENGTH"] = Convert.ToDouble(rowTemp["PRODUCT_LENGTH"]) * -1;
				}
				else
					rowTemp["CURRENT_LENGTH"] = dblInput + Convert.ToDouble(rowTemp["PRODUCT_LENGTH"]);
				
				dblInput = Convert.ToDouble(rowTemp["CURRENT_LENGTH"]);

				// Each row is copied into the main table as soon as it is processed, so the below
				// rows land after the inventory row in the reverse of their query order.
				dtsData.Tables[0].Rows.Add();
				intRow++;

				DataRow rowTemp1		 = dtsData.Tables[0].Rows[intRow];
				rowTemp1["OPERATION_DATE"]   = rowTemp["OPERATION_DATE"];
				rowTemp1["OPERATION"]        = rowTemp["OPERATION"];
				rowTemp1["DOCUMENT_NUMBER"]  = rowTemp["DOCUMENT_NUMBER"];
				rowTemp1["PRODUCT_NAME"]	 = rowTemp["PRODUCT_NAME"];
				rowTemp1["MANUFACTURE_GROUP_NUMBER"] = rowTemp["MANUFACTURE_GROUP_NUMBER"];
				rowTemp1["PREVIOUS_LENGTH"]  = rowTemp["PREVIOUS_LENGTH"];
				rowTemp1["PRODUCT_LENGTH"]   = rowTemp["PRODUCT_LENGTH"];
				rowTemp1["CURRENT_LENGTH"]   = rowTemp["CURRENT_LENGTH"];
				
				// Columns 0, 1, 9 and 10 are copied by position, which relies on both queries
				// returning the same column layout.
				rowTemp1[0]					 = rowTemp[0];
				rowTemp1["OPERATION_TYPE"]   = rowTemp["OPERATION_TYPE"];
				rowTemp1[1]					 = rowTemp[1];
				rowTemp1[9]					 = rowTemp[9];
				rowTemp1[10]				 = rowTemp[10];
			}//for (int intRowBelow = dtsDataBelow.Tables[0].Rows.Count - 1; intRowBelow >= 0; intRowBelow--)

			FillTable(dtsData);
		}//protected override void OnRefreshTableRequest(string filter, DataRow row)

		protected override void OnItemFill(ListViewItem item, DataRow dataRow)
		{
			// Each type check runs in turn; types outside 1 to 5 keep the default color.
			if (Convert.ToDouble(dataRow["OPERATION_TYPE"]) == 1)//Entrada
				item.ForeColor = System.Drawing.Color.Green;
			if (Convert.ToDouble(dataRow["OPERATION_TYPE"]) == 2)//Saida
				item.ForeColor = System.Drawing.Color.Red;
			if (Convert.ToDouble(dataRow["OPERATION_TYPE"]) == 3)//Nfe
				item.ForeColor = System.Drawing.Color.Red;
			if (Convert.ToDouble(dataRow["OPERATION_TYPE"]) == 4)//NfeFinal
				item.ForeColor = System.Drawing.Color.Red;
			if (Convert.ToDouble(dataRow["OPERATION_TYPE"]) == 5)//Inventario
				item.ForeColor = System.Drawing.Color.Blue;

			// Any non-inventory row dated on or before the inventory date turns gray, overriding
			// its type color; when there is no inventory the date is MinValue, so only rows dated
			// MinValue would match.
			if (Convert.ToDateTime(dataRow["OPERATION_DATE"]) <= dtInventoryDate && Convert.ToDouble(dataRow["OPERATION_TYPE"]) != 5)
				item.ForeColor = System.Drawing.Color.Gray;
		}//protected override void OnItemFill(ListViewItem item, DataRow dataRow)
	}
}//namespace WinApp.Sections.SubSections
