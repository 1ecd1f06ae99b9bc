/*
 * Backs the insumos section: Constants holds fixed lists pairing display names with numeric codes,
 * and ChemistrySectionControl shows a paged product grid limited to type "1". Page counts and page
 * contents both come from Product, each given the filter text (the first entry of
 * mobjFilter.Filters, or empty when no filter is on) and the same type code. When a row is
 * selected, its PRODUCT_TYPE value picks one of two shared editors, which then receive that row. A
 * row update reloads it from Product and merges it into the grid row, and removal asks for
 * confirmation before deleting.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Caldazo.Psicotropicos.Lib.DataObjects;

using WinApp.Sections.Inputs;
using WinApp.Sections.Filters;
using TalnoZa;

namespace WinApp.Sections
{
	public class Constants
	{
		/// <summary>
		/// Document type names paired with their numeric codes; the codes have gaps, so they cannot
		/// be used as list positions.
		/// </summary>
		public static readonly ConstantsList DOCUMENT_TYPES_CONST  = new ConstantsList(
			new ConstantsList.NameValue("CARTEIRA DE REGISTRO PROFISSIONAL", 1),
			new ConstantsList.NameValue("CARTEIRA DE IDENTIDADE", 2),
			new ConstantsList.NameValue("PEDIDO DE AUTORIZAÇÃO DE TRABALHO", 4),
			new ConstantsList.NameValue("CERTIDÃO DE NASCIMENTO", 5),
			new ConstantsList.NameValue("CERTIDÃO DE CASAMENTO", 6),
			new ConstantsList.NameValue("CERTIFICADO DE RESERVISTA", 40),
			new ConstantsList.NameValue("AUTORIZAÇÃO ESPECIAL SIMPLIFICADA", 40),
			new ConstantsList.NameValue("PASSAPORTE", 13),
			new ConstantsList.NameValue("PROTOCOLO DA POLÍCIA FEDERAL", 14),
			new ConstantsList.NameValue("INSCRIÇÃO MUNICIPAL", 20),
			new ConstantsList.NameValue("ALVARÁ/LICENÇA SANITÁRIA MUNICIPAL", 21),
			new ConstantsList.NameValue("ALVARÁ/LICENÇA SANITÁRIA ESTADUAL", 22),
			new ConstantsList.NameValue("CARTEIRA DE TRABALHO E PREVIDÊNCIA SOCIAL", 50)
			);
	
		public static readonly ConstantsList LOST_MOTIVES_CONST = new ConstantsList(
			new ConstantsList.NameValue("Furto / Roubo", 1),
			new ConstantsList.NameValue("Avaria", 2),
			new ConstantsList.NameValue("Vencimento", 3),
			new ConstantsList.NameValue("Apreensão / Recolhimento pela Visa", 4),
			new ConstantsList.NameValue("Perda no processo", 5),
			new ConstantsList.NameValue("Coleta para controle de qualidade", 6),
			new ConstantsList.NameValue("Perda de exclusão da portaria 344", 7)
			);
		public static readonly ConstantsList OPERATION_TYPES_CONST = new ConstantsList(
			new ConstantsList.NameValue("Compra", 1),
			new ConstantsList.NameValue("Transferência", 2),
			new ConstantsList.NameValue("Venda", 3)
			);
		public static readonly ConstantsList PRESCRIPTION_TYPES_CONST = new ConstantsList(
			new ConstantsList.NameValue("Receita Branca", 1),
			new ConstantsList.NameValue("Notificação Azul", 2),
			new ConstantsList.NameValue("Notificação Branca", 3),
			new ConstantsList.NameValue("Notificação Amarela", 4)
			);
		public static readonly ConstantsList PRESCRIPTION_USE_TYPES_CONST = new ConstantsList(
			new ConstantsList.NameValue("Humano", 1),
			new ConstantsList.NameValue("Veterinario", 2)
			);
		public static readonly ConstantsList MEASURE_TYPES_CONST = new ConstantsList(
			new ConstantsList.NameValue("Miligrama", 1),
			new ConstantsList.NameValue("Mililitro", 2),
			new ConstantsList.NameValue("Unidade (U)", 3)
			);
		public static readonly ConstantsList SUB_MEASURE_TYPES_CONST = new ConstantsList(
			new ConstantsList.NameValue("Miligrama", 1),
			new ConstantsList.NameValue("Cápsula", 2),
			new ConstantsList.NameValue("Comprimido", 3),
			new ConstantsList.NameValue("Mililitro", 4)
			);
		public static readonly ConstantsList SENDER_TYPES_CONST = new ConstantsList(
			new ConstantsList.NameValue("Medicamentos e Insumos", 0),
			new ConstantsList.NameValue("Medicamentos", 1),
			new ConstantsList.NameValue("Insumos", 2)
			);
		/// <summary>
		/// Control list codes run from 0 to 19, with 0 labelled "Nenhum".
		/// </summary>
		public static readonly ConstantsList LIST_TYPES_CONST = new ConstantsList(
			new ConstantsList.NameValue("Nenhum", 0),
			new ConstantsList.NameValue("A1", 1),
			new ConstantsList.NameValue("A2", 2),
			new ConstantsList.NameValue("A3", 3),
			new ConstantsList.NameValue("B1", 4),
			new ConstantsList.NameValue("B2", 5),
			new ConstantsList.NameValue("C1", 6),
			new ConstantsList.NameValue("C2", 7),
			new ConstantsList.NameValue("C3", 8),
			new ConstantsList.NameValue("C4", 9),
			new ConstantsList.NameValue("C5", 10),
			new ConstantsList.NameValue("Adendos de A1", 11),
			new ConstantsList.NameValue("Adendos de A2", 12),
			new ConstantsList.NameValue("Adendos de B1", 13),
			new ConstantsList.NameValue("D1", 14),
			new ConstantsList.NameValue("D2", 15),
			new ConstantsList.NameValue("F1", 16),
			new ConstantsList.NameValue("F2", 17),
			new ConstantsList.NameValue("F3", 18),
			new ConstantsList.NameValue("F4", 19)
			);
	}
	
	public class ChemistrySectionControl : TableSectionControl
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Values match the numbers in the PRODUCT_TYPE column: 0 chooses the medicine editor and 1
		/// the chemistry editor; any other value matches no case in the switches below.
		/// </summary>
		private enum EnumProductType { Medicine = 0, Chemistry = 1 };

		/// <summary>
		/// One filter instance is reused, so page counts and page queries read the same Filters[0]
		/// text.
		/// </summary>
		private ProductFilterControl mobjFilter = new ProductFilterControl();
		/// <summary>
		/// Both editor controls are created once and reused on every selection, each time being
		/// handed the chosen DataRow.
		/// </summary>
		private ProductInputControl mobjMedicineEditControl = new ProductInputControl();
		private ChemistryInputControl mobjChemistryEditControl = new ChemistryInputControl();
		/// <summary>
		/// InitializeComponent gives image 0 the medicine key and image 1 the chemistry key, the
		/// same numbers as EnumProductType.
		/// </summary>
		private System.Windows.Forms.ImageList imageListIcon;

		public ChemistrySectionControl()
		{
			// Must run first: it creates imageListIcon, which ConfigGridHeaders passes to
			// SetImageIconField.
			InitializeComponent();
			
			// Inserindo insumos
			AddInput("Insumos", new ChemistryInputControl());

			TabSelected = 0;

			// Configurando o filter
			this.FilterControl = mobjFilter;

			// Configurando o grid
			this.ConfigGridHeaders();

			// Configurando os controles de edição
			this.mobjChemistryEditControl.InputRole = InputControl.InputRoles.Edit;
		
			this.AdjustEditBounds(this.mobjMedicineEditControl);

			// Configurando grid
			this.RefreshTable();
		}

		#region Overrides de TableSectionControl

		#region Metodos de manipulação do Grid

		/// <summary>
		/// Configura os cabeçalhos do grid
		/// </summary>
		private void ConfigGridHeaders()
		{
			// Adicionando caracteristicas
			this.AddColumnField("product_name", "Nome", 250);
			// The caption reads "Cod. DCB" but the column is bound to register_ms; for chemistry
			// rows OnItemFill replaces this third column's text with CODE_DCB.
			this.AddColumnField("register_ms", "Cod. DCB", 120);
			this.AddColumnField("manufacture_name", "Fabricante", 230);

			// Shows the product_type value as an icon from imageListIcon.
			this.SetImageIconField("product_type", this.imageListIcon);
		}

		protected override int GetPagesCount(int rowsPerPage, bool hasFilter) 
		{
			// With no filter an empty filter string is sent, which is the same value
			// OnTableUpdateRequest sends, so the page count and the rows shown agree.
			int intResult = Product.GetPagesCount(rowsPerPage, hasFilter ? mobjFilter.Filters[0] : string.Empty, "1" /* 1 = Insumos, 0 = Medicamentos */);

			return intResult;
		}

		protected override void OnTableUpdateRequest(int offset, int length, bool hasFilter) 
		{
			// Both branches query the same type code "1"; they differ only in the filter text
			// passed.
			if (hasFilter) 
				this.FillTable(Product.SelectToGridView(offset, length, mobjFilter.Filters[0], "1" /* 1 = Insumos, 0 = Medicamentos */));
			else
				this.FillTable(Product.SelectToGridView(offset, length, "", "1"));
				
		}

		/// <summary>
		/// Loads a new copy of the row using the old row's key, merges it into the row the grid
		/// already holds, and then gives the new copy to the editor that matches the old row's
		/// PRODUCT_TYPE.
		/// </summary>
		protected override void OnRowUpdateRequest(DataRow objOldDataRow)
		{
			// Selecionando informação da Primary Key
			DataRow objNewDataRow = Product.SelectRow(objOldDataRow);
			
			// Atualizando o datarow antigo com as mudanças 
			this.UpdateRow(objOldDataRow, objNewDataRow);
		
			// Definindo o editor de edição
			switch((EnumProductType)Convert.ToInt32(objOldDataRow["PRODUCT_TYPE"])) 
			{
				case EnumProductType.Medicine:
				this.mobjMedicineEditControl.InputDataRow = objNewDataRow;
					break;
				case EnumProductType.Chemistry:
					this.mobjChemistryEditControl.InputDataRow = objNewDataRow;
					break;
			}

			}

		/// <summary>
		/// A null row means nothing is selected, so the edit area is cleared instead of being left
		/// on the last row.
		/// </summary>
		protected override void OnRowSelectionChanged(DataRow dataRow) 
		{
			if (dataRow != null) 
			{
				// Selecioanando o editor apropriado de acordo com o tipo de registro
				switch((EnumProductType)Convert.ToInt32(dataRow["PRODUCT_TYPE"])) 
				{
					// The editor is swapped before InputDataRow is set, so the row goes to the
					// editor for its type.
					case EnumProductType.Medicine:
						this.EditControl = this.mobjMedicineEditControl;
						break;
					case EnumProductType.Chemistry:
						this.EditControl = this.mobjChemistryEditControl;
						break;
				}
				
				// Definindo o DataRow que será mostrado no editor de edição
				this.EditControl.InputDataRow = dataRow;
				
			} 
			else
				this.EditControl = null;
		}

		/// <summary>
		/// Returns true only when the user confirms and Delete succeeds; a null row or a "No"
		/// answer returns false without touching the database.
		/// </summary>
		protected override bool OnRowRemoved(DataRow dataRow)
		{
			// Confirma remoção de registro
			if (dataRow != null && MessageBox.Show(this, string.Format("Você deseja remover o produto '{0}' ?", dataRow["product_name"]), Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) 
			{
				Product objProduto = new Product(Convert.ToInt64(dataRow["id"]));

				try
				{	
				// Remove o registro do banco de dados
					objProduto.Delete();
					return true;
				}
				catch(Exception ex)
				{
					// Lança mensagem indicando problema de chave estrangeira
					if (ex.Message.IndexOf("FK_MANUFACTURE_GROUP_PRODUCT") > -1)
						MessageBox.Show(this, string.Format("O produto '{0}' já está inserido em algum lote. Para remover esse produto é necessário remover todos os lotes que o contém.", dataRow["product_name"]), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
					else
						throw ex;
				}
			}

			return false;
		}

		/// <summary>
		/// Runs for each grid item; SubItems[2] is the third column, which ConfigGridHeaders labels
		/// "Cod. DCB".
		/// </summary>
		protected override void OnItemFill(ListViewItem item, DataRow dataRow) {
			EnumProductType type = (EnumProductType)Convert.ToInt32(dataRow["PRODUCT_TYPE"]);
		
			// Medicine rows keep the register_ms value the column is bound to.
			if  (type == EnumProductType.Chemistry) 
				item.SubItems[2].Text = dataRow["CODE_DCB"].ToString();
		}

		#endregion

		#endregion

		#region Generated Code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// Child components are released only on the explicit disposal path; the base class
			// still disposes in both cases.
			if( disposing ) {
				if(components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChemistrySectionControl));
			this.imageListIcon = new System.Windows.Forms.ImageList(this.components);
			this.pnlInputsArea.SuspendLayout();
			this.pnlUserArea.SuspendLayout();
			this.SuspendLayout();
			// 
			// hdHeader
			// 
			this.hdHeader.Description = "Nesta seção você pode visualizar, inserir, alterar ou remover os  insumos.";
			this.hdHeader.Image = ((System.Drawing.Image)(resources.GetObject("hdHeader.Image")));
			this.hdHeader.Title = "Insumos";
			// 
			// imageListIcon
			// 
			this.imageListIcon.Images.AddStrip((System.Drawing.Image)(resources.GetObject("imageListIcon.ImageStream")));
			this.imageListIcon.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListIcon.Images.SetKeyName(0, "medicine-16.png");
			this.imageListIcon.Images.SetKeyName(1, "chemistry-16.png");
			// 
			// ChemistrySectionControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.Name = "ChemistrySectionControl";
			this.pnlInputsArea.ResumeLayout(false);
			this.pnlUserArea.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	
	}
}
