namespace WinApp.Sections.SubSections
{
    using System.ComponentModel;
    using System.Windows.Forms;

    using SoftwareERPLib;
    using Caldazo.Psicotropicos.Lib.DataObjects;
    using WinApp.Sections.Inputs;

    public partial class EmployeeSubTableControl 
    {
        Container components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
        }
    }
}
