namespace WinApp.Sections.SubSections {
    using System.ComponentModel;
    using System.Data;

    using Caldazo.Psicotropicos.Lib.DataObjects;

/// <summary>
/// Manufacturer panel with one column. Refresh and insert do nothing, so the table stays empty.
/// </summary>
public class ManufactureSubTableControl : SubTableControl
  {
    public ManufactureSubTableControl()
    {
        InitializeComponent();

      this.AddColumn("NAME", "Nome do Fabricante", null, 250);

    }

    protected override void OnRefreshTableRequest(string filter, DataRow row)
      {
      }

    protected override void OnInsertRecord()
    {
    }

    protected override DataRow[] OnRemoveRecord(DataRow[] rows)
    {
        // Nothing is removed here, so no row leaves the grid.
        return new DataRow[0];
    }

    #region Component Designer generated code
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
    }
    #endregion

    private IContainer components;
  }
}
