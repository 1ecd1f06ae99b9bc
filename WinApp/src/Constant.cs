using WinApp.Wizard.Startup;

namespace WinApp
{
    public static class Constant
    {
        /// <summary>
        /// Modos de operação do programa (o tipo da farmácia); os valores estão em FirstTimeData.
        /// </summary>
        public static class OperationMode
        {
            public const int MedicineAndSupllies = FirstTimeData.OM_DRUGS_AND_CHEMISTRIES;
            public const int MedicineOnly = FirstTimeData.OM_DRUGS_ONLY;
            public const int SuppliesOnly = FirstTimeData.OM_CHEMISTRIES_ONLY;
        }
    }
}
