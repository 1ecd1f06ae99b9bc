using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.ComponentModel;
using Caldazo.Psicotropicos.Lib.Utils;
using Bridevan.Biblioteca.DatabaseLib;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects {

    /// <summary>
    /// This object represents the properties and methods of a ViewMessage
    /// </summary>
    [DataObject]
    public class ViewMessage : PsicoDataObject {
        #region Constants

        /// <summary>
        /// Top message id given to new Lost records; 0 means no top message is linked.
        /// </summary>
        public const long DEFAULT_MESSAGE_ID = 0;

        #endregion

        #region Constructors

        /// <summary>
        /// CREATE A ViewMessage new
        /// </summary>
        public ViewMessage()
            : base("VW_MESSAGE") {
        }

        /// <summary>
        /// Contrutor, cria um objeto Mensagem Atraves de um ID
        /// </summary>
        /// <param name="lngId">Id da Mensagem</param>
        public ViewMessage(long lngId)
            : base("VW_MESSAGE") {
            // The view is the base table; this constructor reads the view row by top_message_id,
            // the column that Id maps to.
            SelectInternal("SELECT * FROM VW_MESSAGE WHERE top_message_id = ?", lngId);
        }

        #endregion
       
        #region Properties

        /// <summary>
        /// Read-only, mapped to top_message_id instead of ID.
        /// </summary>
        public long Id {
            get { return Convert.ToInt64(base["top_message_id"]); }
        }

        #endregion

        #region DataSource

        /// <summary>
        /// Seleciona as mensagens para o Grid
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static DataSet SelectToGridView() {
            StringBuilder strSQL = new StringBuilder();            
            // This reads view_message, while SelectAll and the base object use VW_MESSAGE.
            strSQL.Append("SELECT * FROM view_message");
            return DataObjectRow.DataSource(strSQL.ToString());
        }

        #endregion

        #region ResultList

        /// <summary>
        /// Seleciona toda as mensagens existentes 
        /// </summary>
        /// <returns>Lista com todas as mensagens</returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<ViewMessage> SelectAll() {
            return (new ViewMessage().SelectInternal(new List<ViewMessage>(), "SELECT * FROM VW_MESSAGE") as List<ViewMessage>);
        }

        #endregion
          
        #region Internal        
        public override DataObject CreateNew() {
            return new ViewMessage();
        }

        /// <summary>
        /// Empty key and read-only lists: this object maps a view and defines no key for updates.
        /// </summary>
        protected override string[] ReadOnlyFields {
            get { return new string[] { }; }
        }

        protected override string[] PrimaryKeyFields {
            get { return new string[] {}; }
        }

        #endregion
    }
}
