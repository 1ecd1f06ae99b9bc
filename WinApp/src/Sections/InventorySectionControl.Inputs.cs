using System;
using System.Data;

using WinApp.Sections.Inputs;

namespace WinApp.Sections
{
	/// <summary>
	/// The input controls of the inventory section: a medicine line or a chemistry line of the
	/// open inventory, inserted or edited.
	/// </summary>
	public partial class InventorySectionControl
	{
		private InventoryMedicineInputControl mobjMedicineEditControl = new InventoryMedicineInputControl();
		private InventoryChemistryInputControl mobjChemistryEditControl = new InventoryChemistryInputControl();

		partial void AddInventoryInputs()
		{
			AddInput("Medicamento", new InventoryMedicineInputControl());
			AddInput("Insumo", new InventoryChemistryInputControl());

			mobjMedicineEditControl.InputRole = InputControl.InputRoles.Edit;
			mobjChemistryEditControl.InputRole = InputControl.InputRoles.Edit;
			AdjustEditBounds(mobjMedicineEditControl);
			AdjustEditBounds(mobjChemistryEditControl);
		}

		partial void SelectEditControl(DataRow dataRow, ref InputControl editControl)
		{
			// product_type 0 is a medicine, 1 a chemistry.
			if (Convert.ToInt32(dataRow["product_type"]) == 1)
				editControl = mobjChemistryEditControl;
			else
				editControl = mobjMedicineEditControl;
		}
	}
}
