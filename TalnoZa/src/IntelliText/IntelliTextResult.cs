namespace TalnoZa.IntelliText
{
    /// <summary>
    /// Resultado de uma pesquisa da IntelliText: o texto pesquisado, as colunas pesquisadas, as
    /// colunas devolvidas e uma linha por registro.
    /// </summary>
    public class IntelliTextResult
    {
        // Private fields
        string mstrSearchText;
        string[] mstrSearchMembers;
        string[] mstrColumns;
        IntelliTextResultItem[] mobjItems;

        public IntelliTextResult(string searchText, string[] searchMembers, string[] columns, IntelliTextResultItem[] items)
        {
            mstrSearchText = searchText;
            mstrSearchMembers = searchMembers;
            mstrColumns = columns;
            mobjItems = items;
        }

        /// <summary>
        /// Texto da pesquisa
        /// </summary>
        public string SearchText
        {
            get { return mstrSearchText; }
        }

        /// <summary>
        /// Colunas em que o texto foi pesquisado
        /// </summary>
        public string[] SearchMembers
        {
            get { return mstrSearchMembers; }
        }

        /// <summary>
        /// Colunas da tabela preenchida
        /// </summary>
        public string[] Columns
        {
            get { return mstrColumns; }
        }

        /// <summary>
        /// Linhas do resultado
        /// </summary>
        public IntelliTextResultItem[] Items
        {
            get { return mobjItems; }
        }
    }
}
