using Caldazo.Psicotropicos.Lib.XmlAdapters;

namespace Caldazo.Psicotropicos.Lib.Utils
{
    /// <summary>
    /// Text clean-up used by the XML adapters and the program; the logic stands in XmlAdapter.
    /// </summary>
    public static class Clean
    {
        public static string RemoveSymbols(string input)
        {
            return XmlAdapter.RemoveSymbols(input);
        }
    }
}
