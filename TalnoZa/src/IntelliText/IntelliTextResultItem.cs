using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;


namespace TalnoZa.IntelliText
{
    /// <summary>
    /// Representa uma linha de resultado da IntelliText
    /// </summary>
    public class IntelliTextResultItem
    {
        // Private fields
        DataRow mobjDataRow = null;
        /// <summary>
        /// Holds one entry per name in columnsToRegex, keyed by column name.
        /// </summary>
        Dictionary<string, MatchCollection> mobjMatchesByMembers = new Dictionary<string, System.Text.RegularExpressions.MatchCollection>();

        /// <summary>
        /// Construtor
        /// </summary>
        /// <param name="dataRow">Instancia da linha da tabela do banco referente a este resultado</param>
        /// <param name="columnsToRegex">Colunas a verificar no resultado</param>
        /// <param name="searchText">Texto para busca</param>
        public IntelliTextResultItem(DataRow dataRow, string[] columnsToRegex, string searchText)
        {
            // columnsToRegex must not be null either, or the foreach below throws.
            if (dataRow == null)
                throw new ArgumentNullException("dataRow");

            // The row is stored before extraction because ExtractRegexesFromDataRow reads it.
            mobjDataRow = dataRow;
            ExtractRegexesFromDataRow(columnsToRegex, searchText);
        }

        /// <summary>
        /// Extrai as regexes da DataRow
        /// </summary>
        /// <param name="columnsToRegex">lista das colunas a buscar</param>
        /// <param name="searchText">texto para busca</param>
        private void ExtractRegexesFromDataRow(string[] columnsToRegex, string searchText)
        {
            // Cria o padrão
            string searchPattern = CaldazoUtils.BuildPatternOr(CaldazoUtils.RemoveAccents(searchText));

            //Cria instancia do objeto para buscar pelo numero ou palavra
            Regex regex = new Regex(searchPattern, RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase);

            string sourceText;
            MatchCollection matches;

            // Preenche os valores achados na expressão
            foreach (string columnName in columnsToRegex)
            {
                // Accents are removed from both the search text and the column text, and
                // IgnoreCase is set, so matching ignores accents and case. Match indexes refer to
                // this accent-free copy, not to the raw column value. A DBNull column becomes an
                // empty string and yields no matches.
                sourceText = CaldazoUtils.RemoveAccents(mobjDataRow[columnName].ToString());
                
                matches = regex.Matches(sourceText);

                // Dictionary.Add throws if columnsToRegex names the same column twice.
                mobjMatchesByMembers.Add(columnName, matches);

                // depurar os matchs guardados
                if (matches.Count>0)
                    this.ToString();
           }
        }

        /// <summary>
        /// Linha atribuida a este resultado
        /// </summary>
        public DataRow Row
        {
            get { return mobjDataRow; }
        }

        /// <summary>
        /// Match das coluna da DataRow
        /// </summary>
        public Dictionary<string, MatchCollection> MatchesByMembers
        {
            get
            {
                return mobjMatchesByMembers;
            }
        }
    }
}
