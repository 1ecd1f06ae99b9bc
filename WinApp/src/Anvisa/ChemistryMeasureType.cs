/*
 * Three measure kinds valued 1 to 3, so the default zero matches none of them.
 */
namespace WinApp.Anvisa
{
    public enum ChemistryMeasureType
    {
        Miligrama = 1,
        Mililitro = 2,
        Unidade = 3
    }
}
