/*
 * Shows the supplier list as a paged, filterable grid with an edit panel for the selected row.
 * Paging and loading both pass Filters[0] when hasFilter is true and an empty string otherwise, so
 * the page count and the rows come from the same query. One SupplierInputControl instance is
 * reused as the edit panel and is refreshed after a row update. Removal asks for confirmation,
 * deletes the record and turns two known foreign-key errors into messages.
 */
namespace WinApp.Sections {
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Windows.Forms;

    using Caldazo.Psicotropicos.Lib.DataObjects;

    using WinApp.Sections.Filters;
    using WinApp.Sections.Inputs;

    using Application = System.Windows.Forms.Application;

    public class SupplierSectionControl : TableSectionControl
  {
    private SupplierFilterControl mobjFilter = new SupplierFilterControl();
    private SupplierInputControl mobjEditControl = new SupplierInputControl();
    private IContainer components;
    private ImageList imageListIcon;

    public SupplierSectionControl()
    {
        // This must run first, because ConfigGridHeaders hands over imageListIcon, which
        // InitializeComponent creates. RefreshTable then loads data only after the filter and the
        // columns are set.
        InitializeComponent();
      // The control passed to AddInput is a different instance from mobjEditControl, which serves
      // as the edit panel.
      AddInput("Fornecedor", new SupplierInputControl());
      
      // initialize section properties
      this.TabSelected = 0;
      this.FilterControl = mobjFilter;
      this.ConfigGridHeaders();
      this.mobjEditControl.InputRole = InputControl.InputRoles.Edit;
      this.AdjustEditBounds(this.mobjEditControl);

      RefreshTable();
    }

    private void ConfigGridHeaders()
    {
      AddColumnField("NAME", "Nome", 455);
      AddColumnField("CNPJ", "CNPJ", 150);
      this.SetImageIcon(imageListIcon);
    }

    protected override int GetPagesCount(int rowsPerPage, bool hasFilter)
    {
      return Supplier.GetPagesCount(rowsPerPage, (hasFilter)?mobjFilter.Filters[0] : string.Empty);
    }

    protected override void OnTableUpdateRequest(int offset, int length, bool hasFilter)
    {
      if (hasFilter)
        FillTable(Supplier.SelectToGridView(offset, length, mobjFilter.Filters[0]));
      else
        FillTable(Supplier.SelectToGridView(offset, length, string.Empty));
    }

    protected override void OnRowUpdateRequest(DataRow objOldDataRow)
    {
      // Fetches a new row for objOldDataRow, swaps it into the grid and points the edit panel at
      // it, so the panel does not keep the old values.
      System.Data.DataRow objNewRow = Supplier.SelectRow(objOldDataRow);
      UpdateRow(objOldDataRow, objNewRow);
      mobjEditControl.InputDataRow = objNewRow;
    }

    protected override void OnRowSelectionChanged(DataRow dataRow)
    {
        // Null means nothing is selected, which clears the edit panel.
        if (dataRow != null)
        {
            EditControl = mobjEditControl;
            EditControl.InputDataRow = dataRow;
        }
        else
            EditControl = null;
    }

    protected override bool OnRowRemoved(DataRow dataRow)
    {
        // A null row skips the prompt and falls through to return false. The lowercase "name" and
        // "id" still find the NAME and ID columns, because DataRow column lookup ignores case when
        // the match is unambiguous.
        if (dataRow != null && MessageBox.Show(this, string.Format("Você deseja remover o fornecedor '{0}' ?",dataRow["name"])
            , Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
        {
            Supplier obj = new Supplier(Convert.ToInt64(dataRow["id"]));
            try
            {

                obj.Delete();
                // Returning true reports that the row was deleted. Every other path returns false,
                // so the row stays in the grid.
                return true;
            }
            catch (Exception Ex)
            {
                // The two constraints are matched by name inside the exception message. Either one
                // means the supplier is still used on an invoice, so a message is shown and false
                // is returned. Any other error is thrown again.
                if (Ex.Message.IndexOf("FK_TICKET_SALE_DESTINY") > -1)
                    MessageBox.Show(this, string.Format("O fornecedor '{0}' já está inserido em alguma nota fiscal." 
                        + " Para remover esse lote é necessário remover todas as notas fiscais que o contém.",dataRow["name"])
                                        , Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                else if (Ex.Message.IndexOf("FK_TICKET_SALE_ORIGIN") > -1)
                    MessageBox.Show(this, string.Format("O fornecedor '{0}' já está inserido em alguma nota fiscal." 
                        + " Para remover esse fornecedor é necessário remover todas as notas fiscais que o contém."
                        ,dataRow["name"])
                                        , Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                else
                    throw Ex;
            }

        }

        return false;
    }


    protected override void Dispose(bool disposing)
    {
      if(disposing && components != null)
        {
            components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SupplierSectionControl));
      this.imageListIcon = new System.Windows.Forms.ImageList(this.components);
      this.pnlInputsArea.SuspendLayout();
      this.pnlUserArea.SuspendLayout();
      this.SuspendLayout();
      // 
      // hdHeader
      // 
      this.hdHeader.Description = "Nesta seção você pode visualizar, inserir, alterar ou remover os fornecedores.";
      this.hdHeader.Image = ((System.Drawing.Image)(resources.GetObject("hdHeader.Image")));
      this.hdHeader.Title = "Fornecedores";
      // 
      // imageListIcon
      // 
      this.imageListIcon.Images.AddStrip((System.Drawing.Image)(resources.GetObject("imageListIcon.ImageStream")));
      this.imageListIcon.TransparentColor = System.Drawing.Color.Transparent;
      this.imageListIcon.Images.SetKeyName(0, "supplier-16.png");
      // 
      // SupplierSectionControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.DoubleBuffered = true;
      this.Name = "SupplierSectionControl";
      this.pnlInputsArea.ResumeLayout(false);
      this.pnlUserArea.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion
  }
}
