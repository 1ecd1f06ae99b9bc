using System;
using System.Text;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;

namespace Caldazo.Psicotropicos.Lib.XmlAdapters
{
    /// <summary>
    /// A classe XmlAdapterBase é adapter responsável por gerar um arquivo XML válido, de acordo com o schema especificado na URL abaixo
    /// Gera e valida arquivo de Movimentação do Boletim de Entorpecentes: http://www.anvisa.gov.br/eventos/consultas/sngpc_clinicas/xml/Entorpecentes/XMLSchemaEntorpecentes.xsd
    /// Gera e valida arquivo de Movimentação de Estoque Inicial: http://www.anvisa.gov.br/damed/sngpc/XMLSchema/InventarioInicial.xsd
    /// Gera e valida arquivo de Movimentação de Estoque Mensal: InventarioMensalEntorpecentes.xsd
    /// Gera e valida arquivo de Movimentação de Estoque Final: http://www.anvisa.gov.br/damed/sngpc/XMLSchema/InventarioFinal.xsd
    /// </summary>
    public abstract class XmlAdapter 
    {
        #region Escrita do Xml

        /// <summary>
        /// Escreve o xml do filho adicionando os atributos
        /// </summary>
        public abstract void WriteXml(XmlWriter xmlWriter);

        #endregion

        #region Métodos de compatibilidade com o Schema do ANVISA

        /// <summary>
        /// Formata as casas decimais, utilizando o ponto ao invés da vírgula, conforme schema do ANVISA.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string FormatDouble(double input)
        {
            // The empty name selects the invariant culture, so the decimal separator is always a
            // dot whatever the machine's locale. With "0.0###", 3 becomes "3.0", 2.5 stays "2.5"
            // and 1.23456 rounds to "1.2346".
            CultureInfo cltInfo = CultureInfo.GetCultureInfo("");
            string strFormated = input.ToString("0.0###", cltInfo.NumberFormat);
            return strFormated;
        }

        /// <summary>
        /// Formata as casas decimais, utilizando o ponto ao invés da vírgula, conforme o formato passado, conforme schema do ANVISA.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string FormatDouble(double input, string format)
        {
            CultureInfo cltInfo = CultureInfo.GetCultureInfo("");
            // Only the culture is fixed here; the caller's format decides digits and padding, so a
            // format such as "0" drops the decimal part entirely.
            string strFormated = input.ToString(format, cltInfo.NumberFormat);
            return strFormated;
        }

        /// <summary>
        /// Remove todos os symbols de uma string, deixando apenas letras e números, conforme definidos no schema do ANVISA.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string RemoveSymbols(string input)
        {

            // Only characters that Char.IsNumber or Char.IsLetter accept are kept, so spaces,
            // dots, dashes and slashes all go: "12.345.678/0001-90" becomes "12345678000190".
            // Accented letters and non-ASCII digits pass through. An empty input gives an empty
            // string.
            StringBuilder builder = new StringBuilder();
            foreach (char c in input)
            {
                if (Char.IsNumber(c) || Char.IsLetter(c))
                {
                    builder.Append(c);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Filtra caracteres inválidos do texto, para compatibilidade com o Schema do ANVISA.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string TrimToLetters(String input)
        {
            // Unlike RemoveSymbols, digits are dropped too, so "Lote 12-A" becomes "LoteA". An
            // empty input gives an empty string.
            StringBuilder builder = new StringBuilder();
            foreach (char c in input)
            {
                if (Char.IsLetter(c))
                {
                    builder.Append(c);
                }
            }
            return builder.ToString();
        }

        #endregion
    }
}
