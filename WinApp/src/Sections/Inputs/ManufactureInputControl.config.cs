/*
 * A data-entry control for one Manufacture record with a single name field, built on InputControl.
 * LoadFields reads the row's id, loads that record and shows its name; OnConfirmClicked validates
 * the name, then updates the loaded record or inserts a new one depending on InputRole, and
 * refreshes the table. Edit mode depends on LoadFields having run first, because only it sets the
 * stored record.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace WinApp.Sections.Inputs
{
    public class ManufactureInputControl : InputControl
	{
		/// <summary>
		/// Set only in LoadFields; Edit changes this instance, while Insert builds its own.
		/// </summary>
		private Manufacture mobjManufacture;
        private System.ComponentModel.IContainer components;
        private TalnoZa.HyperTextBox htbName;
        private System.Windows.Forms.Label label1;

		public ManufactureInputControl()
		{
			InitializeComponent();
		}

        protected override void LoadFields()
        {
            base.LoadFields();            
            this.mobjManufacture = new Manufacture(Convert.ToInt64(InputDataRow["id"]));            
            this.htbName.Text = this.mobjManufacture.Name;
        }

        private bool ValidateFields()
        {
            HideMessage();
            // Fails when the name box is empty, leaving that message on screen for the user.
            if (ErrorOnTextEmpty(this.htbName, true, true, "É necessário preencher o campo Nome."))
                return false;
            return true;
        }

        protected override bool OnConfirmClicked()
        {
            switch (InputRole)
            {
                case InputRoles.Edit:
                    if (ValidateFields())
                    {
                        mobjManufacture.Name = htbName.Text;
                        mobjManufacture.Update();
                        RefreshTable();
                        HideMessage();
                        htbName.Focus();
                        // Only a successful edit returns true; every other path reaches the final
                        // false.
                        return true;
                    }
                    break;
                case InputRoles.Insert:
                    if (ValidateFields())
                    {
                        Manufacture m = new Manufacture();
                        m.Name = htbName.Text;                        
                        m.Insert();
                        RefreshTable();
                        // After an insert the field is emptied so the next name can be typed at
                        // once; edits keep their text.
                        ClearFields();
                        HideMessage();
                        htbName.Focus();
                    }
                    break;
            }
            return false;
        }

        private void ClearFields()
        {
            this.htbName.Text = string.Empty;            
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            // Frees designer-created components only on explicit disposal.
            if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.htbName = new TalnoZa.HyperTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlUserArea.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlUserArea
            // 
            this.pnlUserArea.Controls.Add(this.htbName);
            this.pnlUserArea.Controls.Add(this.label1);
            this.pnlUserArea.Size = new System.Drawing.Size(625, 152);
            this.pnlUserArea.Controls.SetChildIndex(this.label1, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbName, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.pnlButtons, 0);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Location = new System.Drawing.Point(0, 95);
            this.pnlButtons.Size = new System.Drawing.Size(625, 57);
            // 
            // msgCtrl
            // 
            this.msgCtrl.Location = new System.Drawing.Point(0, 124);
            this.msgCtrl.Size = new System.Drawing.Size(625, 28);
            // 
            // htbName
            // 
            this.htbName.Blocked = false;
            this.htbName.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbName.IsDropDown = false;
            this.htbName.Location = new System.Drawing.Point(20, 26);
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
            this.label1.TabIndex = 37;
            this.label1.Text = "Nome";
            // 
            // ManufactureInputControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "ManufactureInputControl";
            this.ShowCancel = true;
            this.Size = new System.Drawing.Size(625, 152);
            this.pnlUserArea.ResumeLayout(false);
            this.pnlUserArea.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
    }
}
