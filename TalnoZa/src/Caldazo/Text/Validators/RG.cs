using System.Text.RegularExpressions;

namespace Caldazo.Text.Validators
{
    public class RG
    {
        #region Membros Estaticos
        /// <summary>
        /// Unanchored, so the shape may appear anywhere in the input. Each '.' accepts any single
        /// character.
        /// </summary>
        static Regex mobjRegexRG = new Regex(@"\d.\d\d\d.\d\d\d \d", RegexOptions.Compiled | RegexOptions.IgnoreCase);

        /// <summary>
        /// Verifica se o valor recebido é um RG válido
        /// </summary>
        /// <param name="input">RG a ser analisado</param>
        /// <returns>Indica se o valor é um RG válido</returns>
        public static bool IsValid(string input)
        {
            return mobjRegexRG.IsMatch(input);
        }
        #endregion
    }
}
