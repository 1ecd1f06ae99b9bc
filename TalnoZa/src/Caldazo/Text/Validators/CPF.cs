/*
 * Checks and formats strings in the ddd.ddd.ddd-dd layout. IsValid reports whether that pattern
 * occurs anywhere in the input, because the regex is not anchored. ToCpf pads the input with
 * spaces to 11 characters and copies the first 11 characters around the separators.
 */
using System.Text;
using System.Text.RegularExpressions;

namespace Caldazo.Text.Validators
{
    public class CPF
    {
        private const int CPF_MAX_DIGITS = 11;
        private static Regex mobjRegexCPF = new Regex(@"\d\d\d\.\d\d\d\.\d\d\d\-\d\d", RegexOptions.IgnoreCase | RegexOptions.Compiled); 
        
        public static bool IsValid(string input)
        {
            return mobjRegexCPF.IsMatch(input);
        }

        /// <summary>
        /// Example: "12345678901" becomes "123.456.789-01", and "1234" becomes "123.4  .   -  ".
        /// Characters after the eleventh are dropped.
        /// </summary>
        public static string ToCpf(string input)
        {
            while (input.Length < CPF_MAX_DIGITS) input += " ";
            
            StringBuilder obj = new StringBuilder();
            int intPos = 0;

            obj.Append(input[intPos++]);
            obj.Append(input[intPos++]);
            obj.Append(input[intPos++]);
            obj.Append('.');
            obj.Append(input[intPos++]);
            obj.Append(input[intPos++]);
            obj.Append(input[intPos++]);
            obj.Append('.');
            obj.Append(input[intPos++]);
            obj.Append(input[intPos++]);
            obj.Append(input[intPos++]);
            obj.Append('-');
            obj.Append(input[intPos++]);
            obj.Append(input[intPos++]);

            return obj.ToString();
        }
    }
}
