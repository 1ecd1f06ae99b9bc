/*
 * Shows the suppliers linked to a parent row as a sub-grid, and lets the user link or unlink
 * suppliers. OnRefreshTableRequest loads rows for the parent row's ID and the current filter.
 * OnInsertRecord picks a supplier from a lookup dialog, refuses one that is already linked, stores
 * the link and reloads the grid. OnRemoveRecord asks once and then deletes the links. The picker's
 * create-new event is attached only for one insert, so a new supplier can be registered from
 * inside the picker.
 */
namespace WinApp.Sections.SubSections {
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Windows.Forms;

    using IContainer = System.ComponentModel.IContainer;
    using IWin32Window = System.Windows.Forms.IWin32Window;

    public class SupplierSubTableControl : SubTableControl
  {
    private IContainer components;

    public SupplierSubTableControl()
    {
        InitializeComponent();
      AddColumn("NAME", "Nome do Fornecedor", null, 300);
      AddColumn("CNPJ", "CNPJ", null, 200);

      this.IsChangeVisible = false;
      this.IsInsertVisible = false;
      this.IsRemoveVisible = false;
    }

    protected override void OnRefreshTableRequest(string filter, DataRow row)
    {
      // row is the parent record and its ID scopes the query. Convert.ToInt64 throws if ID is
      // DBNull.
      DataSet objData = Caldazo.Psicotropicos.Lib.DataObjects.RelPurchaseManufactureGroup.SelectOriginCompany(Convert.ToInt64(row["ID"]), filter);
      FillTable(objData);
    }

    protected override void OnInsertRecord()
    {

      DlgInsertSubRecord objInsertDialog = new DlgInsertSubRecord();

      try
      {


        objInsertDialog.CreateNewRowClicked += new EventHandler(objInsertDialog_CreateNewRowClicked);
        objInsertDialog.Title = "Lista Geral de Fornecedores.";
        objInsertDialog.Decription = "Selecione o fornecedor deste lote. Se você tiver dificuldade em encontrar o fornecedor utilize o campo filtro logo abaixo.";
        objInsertDialog.TableName = "SUPPLIER";
        objInsertDialog.DataValue = "ID";
        objInsertDialog.DataField = "NAME";
        objInsertDialog.AddColumn("NAME", "Nome do Fornecedor", 250, null);
        objInsertDialog.AddColumn("CNPJ", "CNPJ", 150, null);


        // Value is read later as the supplier ID, and Row as the chosen row whose NAME is shown in
        // the warning.
        if (objInsertDialog.ShowDialog(this) == DialogResult.OK)
        {
          // If Value is null after OK, nothing is saved and the grid is not reloaded.
          if (objInsertDialog.Value != null)
          {
              string name = (string)objInsertDialog.Row["NAME"];
              long supplierId = Convert.ToInt64(objInsertDialog.Value);
              long lMmanufactureGroupId = Convert.ToInt64(this.Row["ID"]);
              // Checks for this group and supplier pair first, so the same supplier is never
              // linked twice. A duplicate only shows a warning.
              if (Caldazo.Psicotropicos.Lib.DataObjects.RelManufactureGroupSupplier.HasRows(lMmanufactureGroupId, supplierId))
              {
                  System.Windows.Forms.MessageBox.Show(this, string.Format("O fornecedor '{0}' já está cadatrado neste lote.", name), System.Windows.Forms.Application.ProductName
                      , System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
              }
              else
              {
                  Caldazo.Psicotropicos.Lib.DataObjects.RelManufactureGroupSupplier obj = new Caldazo.Psicotropicos.Lib.DataObjects.RelManufactureGroupSupplier();
                  obj.ManufactureGroupId = lMmanufactureGroupId;
                  obj.SupplierId = supplierId;
                  obj.Insert();
                  // Reloads the grid so the new link appears.
                  this.RefreshTable();
              }
          }
        }

      }
      finally
      {
        // Detaches the handler even if the dialog or the insert throws. A freshly built delegate
        // still matches, because delegates compare equal by target and method.
        objInsertDialog.CreateNewRowClicked -= new EventHandler(objInsertDialog_CreateNewRowClicked);
      }

    }

    protected override DataRow[] OnRemoveRecord(DataRow[] rows)
    {
    // One confirmation covers every selected row.
    if (System.Windows.Forms.MessageBox.Show(this, "Deseja remover os fornecedores deste lote?",System.Windows.Forms.Application.ProductName
        , System.Windows.Forms.MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
      {
    
        foreach (DataRow row in rows)
        {
            // The link object is built from REL_ID, not from the supplier's ID, so only the link
            // row is deleted.
            Caldazo.Psicotropicos.Lib.DataObjects.RelManufactureGroupSupplier obj = new Caldazo.Psicotropicos.Lib.DataObjects.RelManufactureGroupSupplier(Convert.ToInt64(row["REL_ID"]));
            obj.Delete();
        }
        // Returning the rows tells the base class which rows left the grid. If a Delete throws
        // partway, the earlier links are already gone and nothing is returned.
        return rows;    
      }

      // Declining returns an empty array, so no row is dropped from the grid.
      return new DataRow[0];
    }

    private void objInsertDialog_CreateNewRowClicked(object sender, EventArgs e)
    {
      // Opens the supplier form modally on top of the picker, and the using block disposes it once
      // it closes. The form's owner is this control's SectionOnwer.
      using (DlgInputControlContainer objInsertDlg = new DlgInputControlContainer())
      {
        objInsertDlg.Description = "Informe os dados de cadastro nos campos abaixo para registrar o novo fornecedor.";
        WinApp.Sections.Inputs.SupplierInputControl inputControl = new WinApp.Sections.Inputs.SupplierInputControl();
        inputControl.SectionOwner = this.SectionOnwer;
        objInsertDlg.InnerControl = inputControl;
        objInsertDlg.ShowDialog(this);
      }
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
    }
    #endregion
  }
}
