/*
 * Shows a read-only stock ledger for one product. Each refresh reads the current inventory and the
 * product's starting quantity in it. It then adds a running previous and current quantity to the
 * movements from ViewChemistry. Rows from SelectToDetailsAbove come first, then a synthetic
 * inventory row, then rows from SelectToDetailsBelow copied into the same table, and the result
 * goes to FillTable. OnItemFill colours each item by OPERATION_TYPE and greys rows dated on or
 * before dtInventoryDate.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using WinApp.Sections.Filters;
using WinApp.Sections.Inputs;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace WinApp.Sections.SubSections
{
	/// <summary>
	/// Summary description for ChemistrySubTableControl.
	/// </summary>

	public class ChemistrySubTableControl : WinApp.Sections.SubSections.SubTableControl
	{
		#region Member Variables

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Supplies the OPERATION_TYPE icons; its five images are keyed in InitializeComponent at
		/// indexes 0 to 4.
		/// </summary>
		private System.Windows.Forms.ImageList imageListIcon;
		private System.DateTime mdtInventoryDate;

		#endregion

		#region Constructor

		/// <summary>
		/// Construtor do controle
		/// </summary>
		public ChemistrySubTableControl()
			: base()
		{

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			SetImageIconField("OPERATION_TYPE",imageListIcon);
			AddColumn("OPERATION_DATE","Data","{0:dd/MM/yy}",60);
			AddColumn("OPERATION","Histórico",null,200);
			AddColumn("DOCUMENT_NUMBER","Nº Documento",null,100);
			AddColumn("PRODUCT_NAME","Medicamento",null,200);
			AddColumn("MANUFACTURE_GROUP_NUMBER","Lote",null,80);
			AddColumn("PREVIOUS_LENGTH","Quant Anterior",null,100);
			AddColumn("PRODUCT_LENGTH","Quantidade",null,80);
			AddColumn("CURRENT_LENGTH"," Quant Atual",null,80);

			// The ledger is computed, not edited, so the change, insert, remove and filter buttons
			// stay hidden.
			IsChangeVisible = false;
			IsInsertVisible = false;
			IsRemoveVisible = false;
			IsFilterVisible = false;
	}

		#endregion

		#region Overrides

		protected override void OnRefreshTableRequest(string filter, System.Data.DataRow row)
		{

			// savedPrimary carries the running balance from row to row, and savedWelfareProduct
			// keeps the inventory's starting quantity for the inventory row and the second pass.
			double savedPrimary = 0;
			double savedWelfareProduct = 0;

			Inventory current = Inventory.SelectInventoryDetails();
			DateTime inventoryDate = DateTime.MinValue;
			RelInventoryManufactureGroup obj;
			// An Id of 0 means no inventory was found, so inventoryDate stays DateTime.MinValue
			// and both balances start at 0.
			if(current.Id != 0)
			{
				//Obtem o ponto de inicio do inventario.
				obj = RelInventoryManufactureGroup.SelectToDetailsProduct(current.Id,Convert.ToInt64(row["ID"]),-1);
				
				//Mesmo caso onde há o inventario, mas o medicamento não está inserido no mesmo.
				if(obj.ProductLength != 0)
				{
					savedPrimary = Convert.ToDouble(obj.ProductLength);
					savedWelfareProduct = Convert.ToDouble(obj.ProductLength);
				}				
				inventoryDate = Convert.ToDateTime(current.InventoryDate);
			}
			// Stored before the rows are built so OnItemFill can compare each row's date with it.
			dtInventoryDate = inventoryDate;

			//Obtém os detalhes do mediamento.
			DataSet ds = ViewChemistry.SelectToDetailsAbove(Convert.ToInt64(row["ID"]),inventoryDate);			
			ds.Tables[0].Columns.Add("PREVIOUS_LENGTH");
			ds.Tables[0].Columns.Add("CURRENT_LENGTH");
			
			//Inseri os registros antés do inventário.
			for(int i = ds.Tables[0].Rows.Count -1; i >= 0; i--)
			{
				// Rows are walked from the last index to the first, each starting from the
				// previous row's current quantity. Example: starting at 10, a type 1 row of 3
				// gives previous 10 and current 13, and a following type 2 row of 4 gives previous
				// 13, current 9 and quantity -4.
				DataRow dr = ds.Tables[0].Rows[i];
				dr["PREVIOUS_LENGTH"] = savedPrimary;
				if(Convert.ToDouble(dr["OPERATION_TYPE"]) == 1)
					dr["CURRENT_LENGTH"] = savedPrimary + Convert.ToDouble(dr["PRODUCT_LENGTH"]);
				else
				{
					dr["CURRENT_LENGTH"] = savedPrimary - Convert.ToDouble(dr["PRODUCT_LENGTH"]);
					// Outgoing quantities are stored negated so the Quantidade column shows the
					// sign of the movement.
					dr["PRODUCT_LENGTH"] = Convert.ToDouble(dr["PRODUCT_LENGTH"]) * -1;
				}
				savedPrimary = Convert.ToDouble(dr["CURRENT_LENGTH"]);
			}
			
			//Insere a linha referente ao inventário.
			int index = ds.Tables[0].Rows.Count;			
			// index was read before Add, so Rows[index] is this new, empty row.
			ds.Tables[0].Rows.Add(new object[] {});
			DataRow drInventory = ds.Tables[0].Rows[index];
			drInventory["OPERATION_DATE"] = inventoryDate;
			drInventory["OPERATION"] = "INVENTÁRIO INICIAL";
			drInventory["DOCUMENT_NUMBER"] = "-----";
			drInventory["PRODUCT_NAME"] = "-----";
			drInventory["MANUFACTURE_GROUP_NUMBER"] = "-----";
			drInventory["PREVIOUS_LENGTH"] = "0";
			drInventory["PRODUCT_LENGTH"] = savedWelfareProduct;
			drInventory["CURRENT_LENGTH"] = savedWelfareProduct;
			// Positional indexes 0, 1, 11 and 12 depend on the column order SelectToDetailsAbove
			// returns; changing that query's columns moves these writes.
			drInventory[0] = 1;
			// Type 5 marks the inventory row, which OnItemFill colours blue and never greys.
			drInventory["OPERATION_TYPE"] = "5";
			drInventory[1] = 1;
			drInventory[11] = inventoryDate;
			drInventory[12] = 1;
		
			
			//Obtem os detalhes do mediamento
			DataSet ds2 = ViewChemistry.SelectToDetailsBelow(Convert.ToInt64(row["ID"]),inventoryDate);			
			ds2.Tables[0].Columns.Add("PREVIOUS_LENGTH");
			ds2.Tables[0].Columns.Add("CURRENT_LENGTH");
					
			//Insere os registros depois do inventário
			savedPrimary = savedWelfareProduct;
			// This pass starts again from the inventory quantity and, unlike the first, subtracts
			// type 1 quantities and adds all others.
			for(int i = ds2.Tables[0].Rows.Count -1; i >= 0; i--)
			{
				DataRow dr = ds2.Tables[0].Rows[i];
				dr["PREVIOUS_LENGTH"] = savedPrimary;
				if(Convert.ToDouble(dr["OPERATION_TYPE"]) == 1)
				{
					dr["CURRENT_LENGTH"] = savedPrimary - Convert.ToDouble(dr["PRODUCT_LENGTH"]);
					dr["PRODUCT_LENGTH"] = Convert.ToDouble(dr["PRODUCT_LENGTH"]) * -1;
				}
				else
					dr["CURRENT_LENGTH"] = savedPrimary + Convert.ToDouble(dr["PRODUCT_LENGTH"]);
				savedPrimary = Convert.ToDouble(dr["CURRENT_LENGTH"]);
				// Each computed row is appended to ds after the inventory row, and index is
				// advanced to reach it because the copy goes by position.
				ds.Tables[0].Rows.Add(new object[] {});
				index ++ ;
				DataRow drNew = ds.Tables[0].Rows[index];
				drNew["OPERATION_DATE"] = dr["OPERATION_DATE"];
				drNew["OPERATION"] = dr["OPERATION"];
				drNew["DOCUMENT_NUMBER"] = dr["DOCUMENT_NUMBER"];
				drNew["PRODUCT_NAME"] = dr["PRODUCT_NAME"];
				drNew["MANUFACTURE_GROUP_NUMBER"] = dr["MANUFACTURE_GROUP_NUMBER"];
				drNew["PREVIOUS_LENGTH"] = dr["PREVIOUS_LENGTH"];
				drNew["PRODUCT_LENGTH"] = dr["PRODUCT_LENGTH"];
				drNew["CURRENT_LENGTH"] = dr["CURRENT_LENGTH"];
				drNew[0] = dr[0];
				drNew["OPERATION_TYPE"] = dr["OPERATION_TYPE"];
				drNew[1] = dr[1];
				drNew[9] = dr[9];
				drNew[10] = dr[10];
			}
			
			//Preenche a tabela.
			FillTable(ds);
		}
		#endregion

		#region Properties

		/// <summary>
		/// Propriedade que armazena a data do inventario.
		/// </summary>
		public DateTime dtInventoryDate
		{
			get
			{
				return this.mdtInventoryDate;
			}
			set
			{
				this.mdtInventoryDate = value;
			}
		}

		#endregion

		#region Events

		protected override void OnItemFill(ListViewItem item, System.Data.DataRow dataRow)
		{
			// Types 2 to 4 share red; types outside 1 to 5 keep the default colour unless the date
			// rule below greys them.
			if(Convert.ToDouble(dataRow["OPERATION_TYPE"]) == 1)
				item.ForeColor = Color.Green;
			if(Convert.ToDouble(dataRow["OPERATION_TYPE"]) == 2)
				item.ForeColor = Color.Red;
			if(Convert.ToDouble(dataRow["OPERATION_TYPE"]) == 3)
				item.ForeColor = Color.Red;
			if(Convert.ToDouble(dataRow["OPERATION_TYPE"]) == 4)
				item.ForeColor = Color.Red;
			if(Convert.ToDouble(dataRow["OPERATION_TYPE"]) == 5)
				item.ForeColor = Color.Blue;
			
			//Formata os medicamentos que foram alterados antes de uma data do inventario.
			if(Convert.ToDateTime(dataRow["OPERATION_DATE"]) <= dtInventoryDate && Convert.ToDouble(dataRow["OPERATION_TYPE"]) != 5)
				item.ForeColor = Color.Gray;
		}

		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChemistrySubTableControl));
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
			// ChemistrySubTableControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Name = "ChemistrySubTableControl";
			this.Size = new System.Drawing.Size(602, 250);
			this.ResumeLayout(false);
			this.PerformLayout();
			}
		#endregion
	}
}
