using System;
using System.Data;

namespace Bridevan.Biblioteca.DatabaseLib.DataObject
{
    /// <summary>
    /// Caso o usuário prefira capturar erros utilizando a classe System.Exception 
    /// Esta classe traz informações mais precisas sobre o que aconteceu
    /// Especialmente seus atributos Message e Command
    /// </summary>
    public class DataObjectException : Exception
    {
        private IDbCommand mobjCommand;

        public IDbCommand Command
        {
            get
            {
                return mobjCommand;
            }
        }

        /// <summary>
        /// InnerException is always the exception passed to the constructor. The failing SQL is
        /// added only when a command was given.
        /// </summary>
        public override string Message
        {
            get
            {
                if (mobjCommand == null)
                    return base.Message + "\n" + InnerException.Message;
                else
                    return
                    base.Message + "\n" +
                    InnerException.Message + "\n" +
                    "SQL Error:" + mobjCommand.CommandText;
            }
        }

        public DataObjectException(IDbCommand objCommand, Exception objException)
            : base("DataObject Error", objException)
        {
            mobjCommand = objCommand;
        }
    }
}
