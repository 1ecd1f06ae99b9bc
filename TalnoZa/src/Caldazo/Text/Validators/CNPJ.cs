/*
 * Checks for text shaped like a formatted CNPJ, 00.000.000/0000-00. The expression has no anchors,
 * so a match anywhere in the input counts.
 */
using System.Text.RegularExpressions;

namespace Caldazo.Text.Validators {
    public class CNPJ {
        /// <summary>
        /// Regex.IsMatch throws ArgumentNullException for a null input.
        /// </summary>
        private static Regex mobjRegexCNPJ = new Regex(@"\d\d\.\d\d\d\.\d\d\d\/\d\d\d\d\-\d\d", RegexOptions.Compiled | RegexOptions.IgnoreCase);
                
        public static bool IsValid(string input) {
            return mobjRegexCNPJ.IsMatch(input);
        }
    }
}
