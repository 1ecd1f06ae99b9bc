/*
 * A Windows Forms input control for medicines that loads an existing product into its boxes,
 * checks the fields and then updates or inserts the product through the Product data object. The
 * active ingredient box offers only products of type 1, and choosing one reads that ingredient's
 * list into htbList. On confirm, the chosen list is written back to the ingredient product, not to
 * the medicine. Manufacturer names that come from the lookup dialog or from OnGetMedicineInfo are
 * inserted when missing. mobjProduct is set in LoadFields, and the Edit paths read it, so a row
 * must be loaded before an edit is confirmed.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Bridevan.Biblioteca.DatabaseLib;
using TalnoZa;
using Caldazo.Psicotropicos.Lib.DataObjects;
using WinApp.Anvisa;

namespace WinApp.Sections.Inputs
{
	/// <summary>
	/// Implementação de um controle de entrada de remédio
	/// </summary>
	public class ProductInputControl : InputControl
	{
        private System.ComponentModel.IContainer components;
        private HyperTextBox htbRegisterMS;
        private HyperTextBox htbName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private TalnoZa.Data.TextBox.DataHyperTextBox htbManufacture;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private TalnoZa.Data.TextBox.QueryHyperTextBox htbCodeDCB;
        private LinkLabel lnkGetMedicineInfo;
        private Label label5;
        private HyperTextBox htbList;

        /// <summary>
        /// The product being edited; it is assigned only in LoadFields, and the Edit branches of
        /// ValidateFields and OnConfirmClicked dereference it.
        /// </summary>
        private Product mobjProduct;

#region Inicialização

		/// <summary>
		/// Cleanup any resources being used.
		/// </summary>
        protected override void Dispose(bool disposing)
		{
			if (disposing == true && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

        /// <summary>
        /// htbManufacture is bound to the MANUFACTURE table with ID as its value, so its
        /// SelectedValue is a manufacturer id; htbCodeDCB takes CODE_DCB as its value from product
        /// rows of type 1.
        /// </summary>
        private void InitializeComponent()
        {
            this.htbRegisterMS = new TalnoZa.HyperTextBox();
            this.htbName = new TalnoZa.HyperTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.htbManufacture = new TalnoZa.Data.TextBox.DataHyperTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.htbCodeDCB = new TalnoZa.Data.TextBox.QueryHyperTextBox();
            this.lnkGetMedicineInfo = new System.Windows.Forms.LinkLabel();
            this.label5 = new System.Windows.Forms.Label();
            this.htbList = new TalnoZa.HyperTextBox();
            this.pnlUserArea.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlUserArea
            // 
            this.pnlUserArea.Controls.Add(this.label5);
            this.pnlUserArea.Controls.Add(this.htbList);
            this.pnlUserArea.Controls.Add(this.lnkGetMedicineInfo);
            this.pnlUserArea.Controls.Add(this.htbCodeDCB);
            this.pnlUserArea.Controls.Add(this.label4);
            this.pnlUserArea.Controls.Add(this.label1);
            this.pnlUserArea.Controls.Add(this.htbName);
            this.pnlUserArea.Controls.Add(this.label3);
            this.pnlUserArea.Controls.Add(this.htbManufacture);
            this.pnlUserArea.Controls.Add(this.htbRegisterMS);
            this.pnlUserArea.Controls.Add(this.label2);
            this.pnlUserArea.Size = new System.Drawing.Size(625, 200);
            this.pnlUserArea.Controls.SetChildIndex(this.label2, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbRegisterMS, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbManufacture, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label3, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbName, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label1, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.pnlButtons, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label4, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbCodeDCB, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.lnkGetMedicineInfo, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbList, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label5, 0);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Location = new System.Drawing.Point(0, 143);
            this.pnlButtons.Size = new System.Drawing.Size(625, 57);
            this.pnlButtons.TabIndex = 4;
            // 
            // msgCtrl
            // 
            this.msgCtrl.Location = new System.Drawing.Point(0, 172);
            this.msgCtrl.Size = new System.Drawing.Size(625, 28);
            // 
            // htbRegisterMS
            // 
            this.htbRegisterMS.Blocked = false;
            this.htbRegisterMS.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbRegisterMS.IsDigits = false;
            this.htbRegisterMS.IsDropDown = false;
            this.htbRegisterMS.Location = new System.Drawing.Point(20, 68);
            this.htbRegisterMS.Mask = "9,9999,9999,999-9";
            this.htbRegisterMS.MaxTextLength = 2147483647;
            this.htbRegisterMS.Name = "htbRegisterMS";
            this.htbRegisterMS.SelectedItem = null;
            this.htbRegisterMS.ShowPopDown = false;
            this.htbRegisterMS.Size = new System.Drawing.Size(206, 20);
            this.htbRegisterMS.TabIndex = 1;
            // 
            // htbName
            // 
            this.htbName.Blocked = false;
            this.htbName.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbName.IsDigits = false;
            this.htbName.IsDropDown = false;
            this.htbName.Location = new System.Drawing.Point(20, 26);
            this.htbName.MaxTextLength = 2147483647;
            this.htbName.Name = "htbName";
            this.htbName.SelectedItem = null;
            this.htbName.ShowPopDown = false;
            this.htbName.Size = new System.Drawing.Size(600, 20);
            this.htbName.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(17, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 13);
            this.label1.TabIndex = 34;
            this.label1.Text = "Nome";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(17, 52);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(71, 13);
            this.label2.TabIndex = 35;
            this.label2.Text = "Registro M.S.";
            // 
            // htbManufacture
            // 
            this.htbManufacture.Blocked = true;
            this.htbManufacture.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
            this.htbManufacture.DataFieldText = "NAME";
            this.htbManufacture.DataFieldValue = "ID";
            this.htbManufacture.DataTable = "MANUFACTURE";
            this.htbManufacture.IsDigits = false;
            this.htbManufacture.IsDropDown = true;
            this.htbManufacture.Limit = 20;
            this.htbManufacture.Location = new System.Drawing.Point(232, 68);
            this.htbManufacture.MaxTextLength = 2147483647;
            this.htbManufacture.Name = "htbManufacture";
            this.htbManufacture.SelectedItem = null;
            this.htbManufacture.ShowPopDown = true;
            this.htbManufacture.Size = new System.Drawing.Size(388, 20);
            this.htbManufacture.TabIndex = 2;
            this.htbManufacture.ItemNotInCollection += new System.EventHandler(this.htbManufacture_ItemNotInCollection);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(229, 52);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(57, 13);
            this.label3.TabIndex = 38;
            this.label3.Text = "Fabricante";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(17, 91);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(74, 13);
            this.label4.TabIndex = 40;
            this.label4.Text = "Principio Ativo";
            // 
            // htbCodeDCB
            // 
            this.htbCodeDCB.Blocked = true;
            this.htbCodeDCB.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
            this.htbCodeDCB.DataFieldText = "NAME";
            this.htbCodeDCB.DataFieldValue = "CODE_DCB";
            this.htbCodeDCB.IsDigits = false;
            this.htbCodeDCB.IsDropDown = true;
            this.htbCodeDCB.Limit = 20;
            this.htbCodeDCB.Location = new System.Drawing.Point(20, 107);
            this.htbCodeDCB.MaxTextLength = 2147483647;
            this.htbCodeDCB.Name = "htbCodeDCB";
            this.htbCodeDCB.QuerySQL = "SELECT * FROM product WHERE product_type=1";
            this.htbCodeDCB.SelectedItem = null;
            this.htbCodeDCB.ShowPopDown = true;
            this.htbCodeDCB.Size = new System.Drawing.Size(415, 20);
            this.htbCodeDCB.TabIndex = 3;
            this.htbCodeDCB.SelectionChanged += new System.EventHandler(this.htbCodeDCB_SelectionChanged);
            // 
            // lnkGetMedicineInfo
            // 
            this.lnkGetMedicineInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkGetMedicineInfo.LinkArea = new System.Windows.Forms.LinkArea(31, 11);
            this.lnkGetMedicineInfo.Location = new System.Drawing.Point(265, 10);
            this.lnkGetMedicineInfo.Name = "lnkGetMedicineInfo";
            this.lnkGetMedicineInfo.Size = new System.Drawing.Size(355, 14);
            this.lnkGetMedicineInfo.TabIndex = 41;
            this.lnkGetMedicineInfo.TabStop = true;
            this.lnkGetMedicineInfo.Text = "(Não encontrou o medicamento?, clique aqui)";
            this.lnkGetMedicineInfo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lnkGetMedicineInfo.UseCompatibleTextRendering = true;
            this.lnkGetMedicineInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkGetMedicineInfo_LinkClicked_1);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(438, 91);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(29, 13);
            this.label5.TabIndex = 43;
            this.label5.Text = "Lista";
            // 
            // htbList
            // 
            this.htbList.Blocked = true;
            this.htbList.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbList.IsDigits = false;
            this.htbList.IsDropDown = true;
            this.htbList.Location = new System.Drawing.Point(441, 107);
            this.htbList.MaxTextLength = 2147483647;
            this.htbList.Name = "htbList";
            this.htbList.SelectedItem = null;
            this.htbList.ShowPopDown = true;
            this.htbList.Size = new System.Drawing.Size(179, 20);
            this.htbList.TabIndex = 42;
            // 
            // ProductInputControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "ProductInputControl";
            this.ShowCancel = true;
            this.Size = new System.Drawing.Size(625, 200);
            this.pnlUserArea.ResumeLayout(false);
            this.pnlUserArea.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		/// <summary>
		/// Inicializa uma nova instância da classe ProductInputControl
		/// </summary>
		public ProductInputControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // Adds one item per value of LIST_TYPES_CONST, shown by its name and carrying the
            // value as a string, so htbList can later be read back by name.
            foreach (object value in Constants.LIST_TYPES_CONST.Values)
            {
                this.htbList.Items.Add(new TalnoZa.HyperTextItem(Constants.LIST_TYPES_CONST.GetNameByValue(value), value.ToString()));
            }
		}

#endregion

        /// <summary>
        /// The base class loads its row first, and then the product is read twice: once as an
        /// editable object kept in mobjProduct, and once as a row with the product, ingredient and
        /// manufacturer names joined in.
        /// </summary>
        protected override void LoadFields()
        {
            base.LoadFields();

            mobjProduct = new Product(Convert.ToInt64(InputDataRow["ID"]));

            Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow objectRow = Product.Select(Convert.ToInt64(InputDataRow["id"]));

            htbName.Text = objectRow["PRODUCT_NAME"].ToString();
            // With no ingredient name the box is cleared instead of being given empty text, which
            // also leaves it with no selection.
            if (objectRow["CHEMISTRY_NAME"].ToString() == String.Empty)
            {
                htbCodeDCB.Clear();
            }
            else
            {
                htbCodeDCB.Text = objectRow["CHEMISTRY_NAME"].ToString();
            }
            htbRegisterMS.Text = objectRow["REGISTER_MS"].ToString();
            htbManufacture.Text = objectRow["MANUFACTURE_NAME"].ToString();
        }

		/// <summary>
		/// Valida os campos do registro
		/// </summary>
        private Boolean ValidateFields()
		{
			// Limpa a mensagem padrão
			this.HideMessage();

			// Valida Nome do remédio
            if (this.ErrorOnTextEmpty(htbName, true, true, "É necessário preencher o campo Nome."))
				return false;

            // Valida Registro MS
            if (this.ErrorOnTextEmpty(htbRegisterMS, true, true, "É necessário preencher o campo Registro MS."))
                return false;

            // Valida Manufacture
            if (this.ErrorOnTextEmpty(htbManufacture, true, true, "É necessário preencher o campo Fabricante."))
                return false;

            // Valida Princípio ativo
            if (this.ErrorOnTextEmpty(htbCodeDCB, true, true, "É necessário preencher o principio ativo do produto."))
                return false;

            // Valida Registro MS
            if (htbRegisterMS.Text.IndexOf(" ") > -1)
            {
                // The masked register shows a space while any digit is missing, so any space here
                // means an incomplete entry.
                ShowMessage(MessageTypes.Error, "O Registro MS não está completo");
                return false;
            }

            // Valida Registro MS só em inserção
            if (InputRole == InputRoles.Insert)
            {
                // On insert, any product that already has this register blocks the save.
                if (Product.SelectByRegisterMs(htbRegisterMS.Text) != null)
                {
                    ShowMessage(MessageTypes.Error, "O Registro MS já está cadastrado. Clique em consultar para procurá-lo");
                    return false;
                }
            }
            else if (InputRole == InputRoles.Edit) 
            {
                Product objProduct = Product.SelectByRegisterMs(htbRegisterMS.Text);
                // On edit, a match is allowed when it is the product being edited, so saving an
                // unchanged register passes.
                if (objProduct != null && objProduct.Id != this.mobjProduct.Id)
                {
                    ShowMessage(MessageTypes.Error, "O Registro MS já está cadastrado para outro medicamento");
                    return false;
                }
            }

			// Se passar por tudo retorna true
            return true;
		}

		/// <summary>
		/// Disparado quando o botão de confirmação foi acionado, ou Ctrl+Return foi pressionado...
		/// </summary>
		/// <remarks> cancelamos o evento retornando False caso algo dea errado </remarks>
        protected override bool OnConfirmClicked()
		{
			// Returning false cancels the confirm; a role other than Edit or Insert also ends here
			// with false.
			switch (this.InputRole)
			{
				case InputRoles.Edit:
					if (this.ValidateFields())
					{
						this.mobjProduct.Name = htbName.Text;					
                        this.mobjProduct.RegisterMS = htbRegisterMS.Text;
                        // This line tolerates a missing active ingredient; the null check below
                        // only decides the list update and the final CodeDCB value.
                        this.mobjProduct.CodeDCB = Convert.ToString(htbCodeDCB.SelectedValue);
                        // The manufacturer id comes from the selection and not from the text, so a
                        // typed name that was never picked gives no selected id.
                        this.mobjProduct.ManufactureID = Convert.ToInt64(htbManufacture.SelectedValue);

                        // The list belongs to the ingredient product, so changing it here affects
                        // every medicine that shares this code.
                        if (htbCodeDCB.SelectedValue != null)
                        {
                            this.mobjProduct.CodeDCB = htbCodeDCB.SelectedValue.ToString();
                            Product tempProduct = Product.SelectByCodeDCB(htbCodeDCB.SelectedValue.ToString());
                            // The displayed list name is turned back into its numeric value before
                            // it is stored.
                            tempProduct.List = Convert.ToInt32(Constants.LIST_TYPES_CONST.GetValueByName(htbList.Text));
                            tempProduct.Update();
                        }
                        else
                        {
                            this.mobjProduct.CodeDCB = "";
                        }
						this.mobjProduct.Update();
						// Only the edited grid row is refreshed, while an insert reloads the whole
						// table.
						this.RefreshRow(this.InputDataRow);
						this.HideMessage();
                        htbName.Focus();
						return true;
					}
					break;
				case InputRoles.Insert:
					if (this.ValidateFields())
					{
						Product objProduct = new Product();
                        objProduct.Name = htbName.Text;
                        objProduct.RegisterMS = htbRegisterMS.Text;
                        if (htbCodeDCB.SelectedValue != null)
                        {
                            objProduct.CodeDCB = htbCodeDCB.SelectedValue.ToString();
                            Product tempProduct = Product.SelectByCodeDCB(htbCodeDCB.SelectedValue.ToString());
                            tempProduct.List = Convert.ToInt32(Constants.LIST_TYPES_CONST.GetValueByName(htbList.Text));
                            tempProduct.Update();
                        }
                        else
                        {
                            objProduct.CodeDCB = "";
                        }
                        objProduct.ManufactureID = Convert.ToInt64(htbManufacture.SelectedValue);
						// Type 0 marks a medicine, while type 1 marks the active ingredients that
						// htbCodeDCB offers.
						objProduct.ProductType = 0;
						objProduct.Insert();
						this.RefreshTable();
						// ClearFields leaves the ingredient and list boxes filled, so the next
						// entry keeps the last ingredient.
						this.ClearFields();
						this.HideMessage();
                        htbName.Focus();
						return true;
					}
					break;
			}

			// Reached when validation fails in either role.
			return false;
		}

        /// <summary>
        /// Disparado quando um fabricante digitado não existe
        /// </summary>
		private void htbManufacture_ItemNotInCollection(object sender, EventArgs e)
		{
			// Informa que o Fabricante não é válido			
			this.ShowMessage(MessageTypes.Error, "O Fabricante digitado não é valido.");
		}

		#region BidService Events

		/// <summary>
		/// Disparado quando clicado na opção para acessar o webservice da anvisa
		/// </summary>
		protected override void OnGetMedicineInfo(MedicineInfo medInfo)
		{
            htbName.Text = medInfo.Name;

			// Cria o Objeto de Fabricante se não existir ainda
			Manufacture objManufacture = Manufacture.SelectByName(medInfo.Manufacturer);
			// The manufacturer is inserted before its name is put in the box, so the name exists
			// in the table that htbManufacture draws from.
			if (objManufacture == null)
			{
				objManufacture = new Manufacture();
				objManufacture.Name = medInfo.Manufacturer;
				objManufacture.Insert();
			}
			
			// Seta o texto do fabricante
            this.htbManufacture.Text = medInfo.Manufacturer;
		}

        private void lnkGetMedicineInfo_LinkClicked_1(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The dialog is disposed when the block ends, whatever the user chooses.
            using (DlgMedicineData dlg = new DlgMedicineData())
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Cria o Objeto de Fabricante se não existir ainda
                    Manufacture objManufacture = Manufacture.SelectByName(dlg.Manufacturer);
                    if (objManufacture == null)
                    {
                        objManufacture = new Manufacture();
                        objManufacture.Name = dlg.Manufacturer;
                        objManufacture.Insert();
                    }

                    // Seta os campos na tela
                    this.htbName.Text = dlg.MedicineName;
                    this.htbManufacture.Text = dlg.Manufacturer;
                    this.htbRegisterMS.Text = dlg.RegisterMs;

                    // The ingredient box is filled only when a type-1 product with exactly this
                    // name exists; otherwise it keeps its current value.
                    if (!String.IsNullOrEmpty(dlg.Chemistry.Trim()))
                    {
                        List<Product> productList = Product.SelectChemistryWhere("name", dlg.Chemistry, 0, 1);
                        if (productList.Count > 0)
                        {
                            this.htbCodeDCB.Text = dlg.Chemistry;
                        }
                    } 
                }
            }
        }

		#endregion

		#region Eventos do Usuário

		private void htbCodeDCB_SelectionChanged(object sender, EventArgs e)
		{
            // Keeps htbList in step with the chosen ingredient each time the selection changes.
            UpdateListSelection();
		}

		#endregion

		#region Public Methods

        /// <summary>
        /// Left empty so shortcut keys are not handled while the fields are typed.
        /// </summary>
        public override void SolveShortcut(object sender, KeyEventArgs e)
		{
			// Ignorar shortcuts do sistema, pois vários campos serão digitados
		}

		#endregion

		#region Private Methods

		private void ClearFields()
		{
            this.htbName.Text = this.htbRegisterMS.Text = this.htbManufacture.Text  = string.Empty;                       
		}

        /// <summary>
        /// With an ingredient selected, its List value is used as an index into the list names, so
        /// a List of 2 shows Names[2]; with none selected the box shows "Nenhum".
        /// </summary>
        private void UpdateListSelection()
        {
            if (htbCodeDCB.SelectedValue != null)
            {
                Product tempProduct = Product.SelectByCodeDCB(htbCodeDCB.SelectedValue.ToString());
                htbList.Text = Constants.LIST_TYPES_CONST.Names[tempProduct.List];
            }
            else
            {
                htbList.Text = "Nenhum";
            }

        }

		#endregion        
	}
}
