using System.Data;

namespace TalnoZa.IntelliText
{
    /// <summary>
    /// Request passed to a data handler. RequiredData says what is asked: a count, a fill or an
    /// item lookup. The handler answers through DataSetToFill or RecordsCount.
    /// </summary>
    public class IntelliTextArgs
    {
        #region Enums
        /// <summary>
        /// Tipo de requisição para ser tratada no evento
        /// </summary>
        public enum RequiredDataType
        {
            /// <summary>
            /// Nenhum requisição aceita
            /// </summary>
            None = 0,
            
            /// <summary>
            /// Requisição de contagem de itens
            /// </summary>
            Count = 1,
            
            /// <summary>
            /// Requisição para preenchimento de DataSet
            /// </summary>
            Fill = 2,
                        
            /// <summary>
            /// Requisição de Busca por Item
            /// </summary>
            ItemById = 4
        } 
        #endregion
        
        private RequiredDataType mobjRequiredData;
        private object mobjSearchReference;
        /// <summary>
        /// Each instance starts with its own empty DataSet, so a handler can fill it without
        /// creating one; the setter may replace it.
        /// </summary>
        private DataSet mobjDataSet = new DataSet();
        /// <summary>
        /// Stays 0 unless a handler sets it.
        /// </summary>
        private int miCount;
        
        /// <summary>
        /// Neither argument is checked, so the search reference may be null.
        /// </summary>
        public IntelliTextArgs(RequiredDataType requiredData, object searchReference)
        {
            this.mobjRequiredData = requiredData;
            this.mobjSearchReference = searchReference;
        }
        
        /// <summary>
        /// Referência de consulta a ser considerada em uma busca
        /// </summary>
        public object SearchReference
        {
            get { return mobjSearchReference; }
        }
        
        /// <summary>
        /// Especifica os dados necessários a serem preenchidos
        /// </summary>
        public RequiredDataType RequiredData
        {
            get { return mobjRequiredData; }
        }
        
        /// <summary>
        /// DataSet a ser preenchido com os resultados da busca
        /// </summary>
        public DataSet DataSetToFill
        {
            get { return mobjDataSet; }
            set { mobjDataSet = value; }
        }
        
        /// <summary>
        /// Quantidade de registros da busca
        /// </summary>
        public int RecordsCount
        {
            get { return miCount; }
            set { miCount = value; }
        }
    }
}
