/*
 * Lists, filters, adds, edits and removes doctor records by filling in the paging and grid hooks
 * of TableSectionControl. The constructor sets up one reused edit control, the filter control and
 * an add tab, defines four grid columns, then refreshes the table. Page counts and page fills come
 * from Doctor's static queries, which receive the filter control's first filter only when a filter
 * is active. A row selection shows the shared edit control, and removal asks for confirmation
 * before deleting.
 */
using System;
using System.Windows.Forms;
using WinApp.Sections.Inputs;
using System.Data.SqlClient;
using System.Data;
using WinApp.Sections.Filters;
using Bridevan.Biblioteca.DatabaseLib;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace WinApp.Sections
{
	public class DoctorSectionControl : TableSectionControl
	{
		private System.ComponentModel.IContainer components;
        private ImageList imageListIcon;

		/// <summary>
		/// Only the first entry of Filters is ever passed to Doctor's queries.
		/// </summary>
		private DoctorFilterControl mobjFilterCtrl = new DoctorFilterControl();
        /// <summary>
        /// This single edit control serves every selected row: only its InputDataRow changes.
        /// </summary>
        private DoctorInputControl mobjEditControl = new DoctorInputControl();

        public DoctorSectionControl()
		{
			InitializeComponent();

            this.mobjEditControl.InputRole = InputControl.InputRoles.Edit;
            this.AdjustEditBounds(this.mobjEditControl);

            this.FilterControl = this.mobjFilterCtrl;

            // The add tab gets its own DoctorInputControl, separate from the edit control.
            this.AddInput("Médico", new DoctorInputControl());

            this.TabSelected = 0;

            this.AddColumnField("NAME", "Nome", 250);
            this.AddColumnField("PROFESSIONAL_CONCIL", "Conselho Profissional", 115);
            this.AddColumnField("PROFESSIONAL_REGISTER", "Registro Profissional", 110);
            this.AddColumnField("CONCIL_STATE", "UF", 30);

            this.SetImageIcon(this.imageListIcon);

			// Refresh table
			this.RefreshTable();
		}

		protected override int GetPagesCount(int rowsPerPage, bool hasFilter)
		{
			return Doctor.GetPagesCount(rowsPerPage, hasFilter ? this.mobjFilterCtrl.Filters[0] : string.Empty);
		}

		protected override void OnTableUpdateRequest(int offset, int length, bool hasFilter)
		{
			//'// Fill table'
			if (hasFilter)
				FillTable(Doctor.SelectToGridView(offset, length, this.mobjFilterCtrl.Filters[0]));
			else
				FillTable(Doctor.SelectToGridView(offset, length, String.Empty));
		}

		protected override void OnRowUpdateRequest(DataRow objOldDataRow)
		{
			// The row is reloaded from the database after an edit, then both the grid row and the
			// edit control take the stored values.
			DataRow objDataRow = Doctor.SelectRow(objOldDataRow);

			this.UpdateRow(objOldDataRow, objDataRow);

            this.mobjEditControl.InputDataRow = objDataRow;

		}

		protected override void OnRowSelectionChanged(DataRow dataRow)
		{
			if (dataRow != null)
			{
                this.EditControl = this.mobjEditControl;
				this.EditControl.InputDataRow = dataRow;
			}
			else
				this.EditControl = null;
		}

		protected override bool OnRowRemoved(DataRow dataRow)
		{
			if (dataRow != null)
			{
				if (MessageBox.Show(this, string.Format("Você deseja remover o médico '{0}' ?", dataRow["name"]), Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					// Only the id column is needed to build the object to delete.
					Doctor doctor = new Doctor(Convert.ToInt64(dataRow["id"]));
					try
					{
                        doctor.Delete();
						return true;
					}
					catch (Exception er)
					{
						// A delete blocked by the prescription foreign key becomes an information
						// message and the method returns false. Any other error is rethrown.
						if (er.Message.IndexOf("FK_PRESCRIPTION_DOCTOR") > -1 )
						{
							MessageBox.Show(this, String.Format ("O médico '{0}' já está inserido em alguma saída. Para remover esse médico é necessário remover todas as saídas que o contém.", dataRow["name"]), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
						else 
						{
							throw er;
						}
					}
				}
			}

			return false;
		}

		protected override void OnMessageLinkClicked(string linkName, string linkText)
		{
		}

		private void DoctorSectionControl_Load(object sender, System.EventArgs e)
		{
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DoctorSectionControl));
            this.imageListIcon = new System.Windows.Forms.ImageList(this.components);
            this.pnlInputsArea.SuspendLayout();
            this.pnlUserArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // hdHeader
            // 
            this.hdHeader.Description = "Aqui você pode listar ou remover os médicos cadastrados, inserir novos médicos e a" +
                "lterar as informações dos médicos já cadastrados.";
            this.hdHeader.Image = ((System.Drawing.Image)(resources.GetObject("hdHeader.Image")));
            this.hdHeader.Title = "Médicos";
            // 
            // imageListIcon
            // 
            this.imageListIcon.Images.AddStrip((System.Drawing.Image)(resources.GetObject("imageListIcon.ImageStream")));
            this.imageListIcon.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListIcon.Images.SetKeyName(0, "doctor-16.png");
            // 
            // DoctorSectionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "DoctorSectionControl";
            this.Load += new System.EventHandler(this.DoctorSectionControl_Load);
            this.pnlInputsArea.ResumeLayout(false);
            this.pnlUserArea.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
