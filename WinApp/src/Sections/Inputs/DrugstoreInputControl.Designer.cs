using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Caldazo.Psicotropicos.Lib;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace WinApp.Sections.Inputs
{
    public class DrugstoreInputControl : InputControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.htbName = new TalnoZa.HyperTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.htbCNPJ = new TalnoZa.HyperTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.htbLicence = new TalnoZa.HyperTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.htbRegion = new TalnoZa.HyperTextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.htbAddress = new TalnoZa.HyperTextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.htbCity = new TalnoZa.HyperTextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.htbFone = new TalnoZa.HyperTextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.htbFax = new TalnoZa.HyperTextBox();
            this.pnlUserArea.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlUserArea
            // 
            this.pnlUserArea.Controls.Add(this.label8);
            this.pnlUserArea.Controls.Add(this.htbFax);
            this.pnlUserArea.Controls.Add(this.label7);
            this.pnlUserArea.Controls.Add(this.htbFone);
            this.pnlUserArea.Controls.Add(this.label6);
            this.pnlUserArea.Controls.Add(this.htbCity);
            this.pnlUserArea.Controls.Add(this.label5);
            this.pnlUserArea.Controls.Add(this.htbAddress);
            this.pnlUserArea.Controls.Add(this.label4);
            this.pnlUserArea.Controls.Add(this.htbRegion);
            this.pnlUserArea.Controls.Add(this.label3);
            this.pnlUserArea.Controls.Add(this.htbLicence);
            this.pnlUserArea.Controls.Add(this.label1);
            this.pnlUserArea.Controls.Add(this.htbName);
            this.pnlUserArea.Controls.Add(this.htbCNPJ);
            this.pnlUserArea.Controls.Add(this.label2);
            this.pnlUserArea.Size = new System.Drawing.Size(625, 194);
            this.pnlUserArea.Controls.SetChildIndex(this.label2, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbCNPJ, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbName, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label1, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.pnlButtons, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbLicence, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label3, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbRegion, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label4, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbAddress, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label5, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbCity, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label6, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbFone, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label7, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbFax, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label8, 0);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Location = new System.Drawing.Point(0, 137);
            this.pnlButtons.Size = new System.Drawing.Size(625, 57);
            this.pnlButtons.TabIndex = 8;
            // 
            // msgCtrl
            // 
            this.msgCtrl.Location = new System.Drawing.Point(0, 166);
            this.msgCtrl.Size = new System.Drawing.Size(625, 28);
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
            this.htbName.Size = new System.Drawing.Size(464, 20);
            this.htbName.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(17, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 13);
            this.label1.TabIndex = 48;
            this.label1.Text = "Nome";
            // 
            // htbCNPJ
            // 
            this.htbCNPJ.Blocked = false;
            this.htbCNPJ.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbCNPJ.IsDigits = false;
            this.htbCNPJ.IsDropDown = false;
            this.htbCNPJ.Location = new System.Drawing.Point(490, 26);
            this.htbCNPJ.Mask = "99,999,999/9999-99";
            this.htbCNPJ.MaxTextLength = 2147483647;
            this.htbCNPJ.Name = "htbCNPJ";
            this.htbCNPJ.SelectedItem = null;
            this.htbCNPJ.ShowPopDown = false;
            this.htbCNPJ.Size = new System.Drawing.Size(130, 20);
            this.htbCNPJ.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.CausesValidation = false;
            this.label2.Location = new System.Drawing.Point(487, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(34, 13);
            this.label2.TabIndex = 47;
            this.label2.Text = "CNPJ";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(17, 51);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(75, 13);
            this.label3.TabIndex = 50;
            this.label3.Text = "Nº da Licença";
            // 
            // htbLicence
            // 
            this.htbLicence.Blocked = false;
            this.htbLicence.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbLicence.IsDigits = false;
            this.htbLicence.IsDropDown = false;
            this.htbLicence.Location = new System.Drawing.Point(20, 67);
            this.htbLicence.MaxTextLength = 2147483647;
            this.htbLicence.Name = "htbLicence";
            this.htbLicence.SelectedItem = null;
            this.htbLicence.ShowPopDown = false;
            this.htbLicence.Size = new System.Drawing.Size(122, 20);
            this.htbLicence.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(145, 51);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(41, 13);
            this.label4.TabIndex = 52;
            this.label4.Text = "Região";
            // 
            // htbRegion
            // 
            this.htbRegion.Blocked = true;
            this.htbRegion.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbRegion.IsDigits = false;
            this.htbRegion.IsDropDown = false;
            this.htbRegion.Location = new System.Drawing.Point(148, 67);
            this.htbRegion.MaxTextLength = 2147483647;
            this.htbRegion.Name = "htbRegion";
            this.htbRegion.SelectedItem = null;
            this.htbRegion.ShowPopDown = true;
            this.htbRegion.Size = new System.Drawing.Size(122, 20);
            this.htbRegion.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(273, 51);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 13);
            this.label5.TabIndex = 54;
            this.label5.Text = "Endereço";
            // 
            // htbAddress
            // 
            this.htbAddress.Blocked = false;
            this.htbAddress.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbAddress.IsDigits = false;
            this.htbAddress.IsDropDown = false;
            this.htbAddress.Location = new System.Drawing.Point(276, 67);
            this.htbAddress.MaxTextLength = 2147483647;
            this.htbAddress.Name = "htbAddress";
            this.htbAddress.SelectedItem = null;
            this.htbAddress.ShowPopDown = false;
            this.htbAddress.Size = new System.Drawing.Size(344, 20);
            this.htbAddress.TabIndex = 4;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(17, 92);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(40, 13);
            this.label6.TabIndex = 56;
            this.label6.Text = "Cidade";
            // 
            // htbCity
            // 
            this.htbCity.Blocked = false;
            this.htbCity.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbCity.IsDigits = false;
            this.htbCity.IsDropDown = false;
            this.htbCity.Location = new System.Drawing.Point(20, 108);
            this.htbCity.MaxTextLength = 2147483647;
            this.htbCity.Name = "htbCity";
            this.htbCity.SelectedItem = null;
            this.htbCity.ShowPopDown = false;
            this.htbCity.Size = new System.Drawing.Size(250, 20);
            this.htbCity.TabIndex = 5;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(273, 92);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(49, 13);
            this.label7.TabIndex = 58;
            this.label7.Text = "Telefone";
            // 
            // htbFone
            // 
            this.htbFone.Blocked = false;
            this.htbFone.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbFone.IsDigits = false;
            this.htbFone.IsDropDown = false;
            this.htbFone.Location = new System.Drawing.Point(276, 108);
            this.htbFone.Mask = "(99)0000-0000";
            this.htbFone.MaxTextLength = 2147483647;
            this.htbFone.Name = "htbFone";
            this.htbFone.SelectedItem = null;
            this.htbFone.ShowPopDown = false;
            this.htbFone.Size = new System.Drawing.Size(163, 20);
            this.htbFone.TabIndex = 6;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(442, 92);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(24, 13);
            this.label8.TabIndex = 60;
            this.label8.Text = "Fax";
            // 
            // htbFax
            // 
            this.htbFax.Blocked = false;
            this.htbFax.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbFax.IsDigits = false;
            this.htbFax.IsDropDown = false;
            this.htbFax.Location = new System.Drawing.Point(445, 108);
            this.htbFax.Mask = "(99)0000-0000";
            this.htbFax.MaxTextLength = 2147483647;
            this.htbFax.Name = "htbFax";
            this.htbFax.SelectedItem = null;
            this.htbFax.ShowPopDown = false;
            this.htbFax.Size = new System.Drawing.Size(175, 20);
            this.htbFax.TabIndex = 7;
            // 
            // DrugstoreInputControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "DrugstoreInputControl";
            this.ShowCancel = true;
            this.Size = new System.Drawing.Size(625, 194);
            this.pnlUserArea.ResumeLayout(false);
            this.pnlUserArea.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #region Variaveis

        private TalnoZa.HyperTextBox htbName;
        private System.Windows.Forms.Label label1;
        private TalnoZa.HyperTextBox htbCNPJ;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private TalnoZa.HyperTextBox htbRegion;
        private System.Windows.Forms.Label label3;
        private TalnoZa.HyperTextBox htbLicence;
        private System.Windows.Forms.Label label5;
        private TalnoZa.HyperTextBox htbAddress;
        private System.Windows.Forms.Label label8;
        private TalnoZa.HyperTextBox htbFax;
        private System.Windows.Forms.Label label7;
        private TalnoZa.HyperTextBox htbFone;
        private System.Windows.Forms.Label label6;
        private TalnoZa.HyperTextBox htbCity;
        private Drugstore mobjDrugstore;
        #endregion

        #region Construtor
        public DrugstoreInputControl()
        {
            this.InitializeComponent();
            FillRegion();
        }
        #endregion

        #region Protected Methods
        
        
        protected override void LoadFields()
        {
            base.LoadFields();

            this.mobjDrugstore = new Drugstore(System.Convert.ToInt64(this.InputDataRow["id"]));
            this.htbName.Text           = this.mobjDrugstore.Name;
            this.htbCNPJ.Text           = this.mobjDrugstore.CNPJ;
            this.htbRegion.Text         = this.mobjDrugstore.Region;
            this.htbLicence.Text        = this.mobjDrugstore.Licence.ToString();
            this.htbCity.Text           = this.mobjDrugstore.City.ToString();
            this.htbFone.Text           = this.mobjDrugstore.Fone.ToString();
            this.htbFax.Text            = this.mobjDrugstore.Fax.ToString();
            this.htbAddress.Text        = this.mobjDrugstore.Address.ToString();
        }


        private bool ValidateFields()
        {
            this.HideMessage();
            
            if ( this.ErrorOnTextEmpty(this.htbName, true, true, "É necessário preencher o campo Nome.")) return false;
            if ( this.ErrorOnCondition(!Caldazo.Text.Validators.CNPJ.IsValid(this.htbCNPJ.Text),this.htbCNPJ,true,"É necessário preencher o campo CNPJ.")) return false;
            return true;

        }

        protected override bool OnConfirmClicked()
        {
    
            switch (this.InputRole)
            {
                case InputRoles.Edit:
                    if (this.ValidateFields())
                    {
                        this.mobjDrugstore.Name         = this.htbName.Text;
                        this.mobjDrugstore.CNPJ         = this.htbCNPJ.Text;
                        this.mobjDrugstore.Region       = this.htbRegion.SelectedText;
                        this.mobjDrugstore.Licence      = this.htbLicence.Text;
                        this.mobjDrugstore.Address      = this.htbAddress.Text;
                        this.mobjDrugstore.Fone         = this.htbFone.Text;
                        this.mobjDrugstore.Fax          = this.htbFax.Text;
                        this.mobjDrugstore.City         = this.htbCity.Text;


                        this.mobjDrugstore.Update();
                        this.RefreshTable();
                        this.HideMessage();
                        this.htbName.Focus();
                        return true;
                    }
                    break;
                case InputRoles.Insert:
                    if (this.ValidateFields())
                    {
                        Drugstore mobjDrugstore     = new Drugstore();
                        mobjDrugstore.Name          = this.htbName.Text;
                        mobjDrugstore.CNPJ          = this.htbCNPJ.Text;
                        mobjDrugstore.Region        = this.htbRegion.SelectedText;
                        mobjDrugstore.Licence       = this.htbLicence.Text;
                        mobjDrugstore.Address       = this.htbAddress.Text;
                        mobjDrugstore.Fone          = this.htbFone.Text;
                        mobjDrugstore.Fax           = this.htbFax.Text;
                        mobjDrugstore.City          = this.htbCity.Text;
                        
                        mobjDrugstore.Insert();
                        this.RefreshTable();
                        this.ClearFields();
                        this.HideMessage();
                        this.htbName.Focus();
                        
                        return true;
                    }
                    break;
            }
            return false;
        }
        
        #endregion
        
        #region private methods
        
        void ClearFields()
        {
            this.htbName.Text = this.htbCNPJ.Text = String.Empty;
        }
        private void FillRegion()
        {
            this.htbRegion.Items.Add(new TalnoZa.HyperTextItem("Acre"));
            this.htbRegion.Items.Add(new TalnoZa.HyperTextItem("Amapá"));
            this.htbRegion.Items.Add(new TalnoZa.HyperTextItem("Amazonas"));
            this.htbRegion.Items.Add(new TalnoZa.HyperTextItem("Bahia"));
            this.htbRegion.Items.Add(new TalnoZa.HyperTextItem("Ceará"));
            this.htbRegion.Items.Add(new TalnoZa.HyperTextItem("Distrito Federal"));
            this.htbRegion.Items.Add(new TalnoZa.HyperTextItem("Goiás"));
            this.htbRegion.Items.Add(new TalnoZa.HyperTextItem("Espírito Santo"));
            this.htbRegion.Items.Add(new TalnoZa.HyperTextItem("Maranhão"));
            this.htbRegion.Items.Add(new TalnoZa.HyperTextItem("Mato Grosso"));
            this.htbRegion.Items.Add(new TalnoZa.HyperTextItem("Mato Grosso do Sul"));
            this.htbRegion.Items.Add(new TalnoZa.HyperTextItem("Minas Gerais"));
            this.htbRegion.Items.Add(new TalnoZa.HyperTextItem("Pará"));
            this.htbRegion.Items.Add(new TalnoZa.HyperTextItem("Paraiba"));
            this.htbRegion.Items.Add(new TalnoZa.HyperTextItem("Paraná"));
            this.htbRegion.Items.Add(new TalnoZa.HyperTextItem("Pernambuco"));
            this.htbRegion.Items.Add(new TalnoZa.HyperTextItem("Piauí"));
            this.htbRegion.Items.Add(new TalnoZa.HyperTextItem("Rio de Janeiro"));
            this.htbRegion.Items.Add(new TalnoZa.HyperTextItem("Rio Grande do Norte"));
            this.htbRegion.Items.Add(new TalnoZa.HyperTextItem("Rio Grande do Sul"));
            this.htbRegion.Items.Add(new TalnoZa.HyperTextItem("Alagoas"));
            this.htbRegion.Items.Add(new TalnoZa.HyperTextItem("Rondônia"));
            this.htbRegion.Items.Add(new TalnoZa.HyperTextItem("Rorâima"));
            this.htbRegion.Items.Add(new TalnoZa.HyperTextItem("São Paulo"));
            this.htbRegion.Items.Add(new TalnoZa.HyperTextItem("Santa Catarina"));
            this.htbRegion.Items.Add(new TalnoZa.HyperTextItem("Sergipe"));
            this.htbRegion.Items.Add(new TalnoZa.HyperTextItem("Tocantins"));
        }
        #endregion

        
    }
}
