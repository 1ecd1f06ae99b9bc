using System.Collections.Generic;
using System.Data;

namespace TalnoZa.IntelliText
{
    public partial class IntelliTextModel
    {
        #region Consts
        public const string DEFAULT_TABLE_NAME = "DEFAULT";
        #endregion

        #region Membros Privados
        Dictionary<string, string> mobjMembersTextMap = new Dictionary<string, string>();
        List<string> mobjSearchMembers = new List<string>();
        string mstrValueMember = string.Empty;
        #endregion

        #region Metodos Privados
        /// <summary>
        /// Builds one item per row of the DEFAULT table, each with its own copy of the current
        /// search members. An empty table gives an empty array. A missing table makes the lookup
        /// return null and the loop throw.
        /// </summary>
        IntelliTextResultItem[] ExtractResultItems(DataSet dataSet, string searchText)
        {
            List<IntelliTextResultItem> objItems = new List<IntelliTextResultItem>();

            IntelliTextResultItem objResultItem;
            foreach (DataRow objRow in dataSet.Tables[IntelliTextModel.DEFAULT_TABLE_NAME].Rows)
            {
                objResultItem = new IntelliTextResultItem(objRow, mobjSearchMembers.ToArray(), searchText);
                objItems.Add(objResultItem);
            }
            return objItems.ToArray();
        }
        #endregion

        #region Membros Públicos
        /// <summary>
        /// Executa a pesquisa passando os parâmetros requeridos.
        /// </summary>
        /// <param name="offset">Offset para paginação.</param>
        /// <param name="length">Length para paginação.</param>
        /// <param name="searchText">Texto da Pesquisa.</param>
        /// <returns>Retorna um objeto do tipo IntelliTextResult com os dados da pesquisa.</returns>
        public IntelliTextResult Select(int offset, int length, string searchText)
        {
            // The fill step gets an empty DEFAULT table. It must add rows and columns to that same
            // table, because every step after it reads the table by name.
            DataSet dataSet = new DataSet();
            dataSet.Tables.Add(DEFAULT_TABLE_NAME);
            OnFillRecordsRequired(offset, length, searchText, dataSet);

            IntelliTextResultItem[] objResultItems =  ExtractResultItems(dataSet, searchText);

            // Column names are read after the fill, so they are whatever columns the fill added.
            // If it added none, the array is empty.
            string[] strColumns = new string[dataSet.Tables[DEFAULT_TABLE_NAME].Columns.Count];
            for (int i = 0; i < strColumns.Length; i++)
            {
                strColumns[i] = dataSet.Tables[DEFAULT_TABLE_NAME].Columns[i].ColumnName;
            }

            // The search members are copied, so later changes to SearchMembers do not alter this
            // result.
            IntelliTextResult objResult = new IntelliTextResult(searchText,
                                mobjSearchMembers.ToArray(), strColumns, objResultItems);
            return objResult;
             

        }

        /// <summary>
        /// Executa a contagem da pesquisa
        /// </summary>
        /// <param name="searchText">Texto da Pesquisa.</param>
        /// <returns>Retorna o número de elementos encontrados na pesquisa.</returns>
        public int GetCount(string searchText)
        {
            return OnGetCount(searchText);
        }

        /// <summary>
        /// Obtém um IntelliTextResultItem a partir do valor selecionado.
        /// </summary>
        /// <param name="valueToSearch">Valor a ser pesquisado.</param>
        /// <returns>Retorna um objeto do tipo IntelliTextResultItem com os dados da pesquisa.</returns>
        public IntelliTextResultItem SelectByValue(object valueToSearch)
        {
            return null;
        }
        #endregion

        #region	Propriedades
        public string ValueMember
        {
            get{return mstrValueMember;} 
        }

        /// <summary>
        /// Returns the live list, not a copy. Changes to it apply to the next Select.
        /// </summary>
        public List<string> SearchMembers
        {
            get{return mobjSearchMembers;}
        }

        public Dictionary<string,string> MembersTextMap
        {
            get{return mobjMembersTextMap;}
        }
        #endregion

    }
}
