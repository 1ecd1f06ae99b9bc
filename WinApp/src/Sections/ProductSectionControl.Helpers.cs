/*
 * Builds the icon list and the collapsed history container, adds it to the user area, and frees
 * the component container on dispose.
 */
using System.Windows.Forms;
using System.ComponentModel;

namespace WinApp.Sections
{
    partial class ProductSectionControl
    {
        private IContainer components;
        private ImageList imageListIcon;
        /// <summary>
        /// Created collapsed with no inner control; the constructor sets its contents afterwards.
        /// </summary>
        private TalnoZa.MotionHiddenContainer mhcDetails;

        protected override void Dispose(bool disposing)
        {
            // components owns imageListIcon, so disposing it also frees the icon images.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProductSectionControl));
            this.imageListIcon = new System.Windows.Forms.ImageList(this.components);
            this.mhcDetails = new TalnoZa.MotionHiddenContainer();
            this.pnlInputsArea.SuspendLayout();
            this.pnlUserArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // hdHeader
            // 
            this.hdHeader.Description = "Nesta seção você pode visualizar, inserir, alterar ou remover os medicamentos.";
            this.hdHeader.Image = ((System.Drawing.Image)(resources.GetObject("hdHeader.Image")));
            this.hdHeader.Title = "Medicamentos";
            // 
            // mhcFilter
            // 
            this.mhcFilter.Location = new System.Drawing.Point(0, 133);
            //
            // dlvTable
            //
            this.dlvTable.Location = new System.Drawing.Point(0, 180);
            this.dlvTable.Size = new System.Drawing.Size(465, 206);
            // 
            // panel2
            // 
            this.panel2.Location = new System.Drawing.Point(0, 154);
            // 
            // pnlUserArea
            // 
            this.pnlUserArea.Controls.Add(this.mhcDetails);
            this.pnlUserArea.Controls.SetChildIndex(this.pnlInputsArea, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.mhcInsert, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.mhcEdit, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.mhcDetails, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.mhcFilter, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.panel2, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.dlvTable, 0);
            // 
            // imageListIcon
            // 
            this.imageListIcon.Images.AddStrip((System.Drawing.Image)(resources.GetObject("imageListIcon.ImageStream")));
            this.imageListIcon.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListIcon.Images.SetKeyName(0, "medicine-16.png");
            this.imageListIcon.Images.SetKeyName(1, "chemistry-16.png");
            // 
            // mhcDetails
            // 
            this.mhcDetails.Caption = "Histórico... (nenhum medicamento selecionado)";
            this.mhcDetails.Dock = System.Windows.Forms.DockStyle.Top;
            this.mhcDetails.Expanded = false;
            this.mhcDetails.InnerControl = null;
            this.mhcDetails.Location = new System.Drawing.Point(0, 113);
            this.mhcDetails.Name = "mhcDetails";
            this.mhcDetails.Padding = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.mhcDetails.Size = new System.Drawing.Size(465, 20);
            this.mhcDetails.TabIndex = 10;
            // 
            // ProductSectionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "ProductSectionControl";
            this.pnlInputsArea.ResumeLayout(false);
            this.pnlUserArea.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
