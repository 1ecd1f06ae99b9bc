/*
 * Holds one XML validation error as a description string plus an arbitrary data object, with
 * equality defined over both.
 */
using System;

namespace Caldazo.Psicotropicos.Lib.XmlAdapters
{
    [Serializable()]
    public class XmlValidationError
    {
        #region Campos internos

        private String mstrDescription = String.Empty;
        private object mobjErrorData = null;

        #endregion

        #region Propriedades

        /// <summary>
        /// Obtém descrição do erro ocorrido na validação
        /// </summary>
        public String Description
        {
            set
            {
                mstrDescription = value;
            }
            get
            {
                return mstrDescription;
            }
        }

        /// <summary>
        /// Obtém dados do erro de validação, que podem ser recuperados pelo cliente que recebe o erro.
        /// </summary>
        public object ErrorData
        {
            set
            {
                mobjErrorData = value;
            }
            get
            {
                return mobjErrorData;
            }
        }

        #endregion

        public override bool Equals(object obj)
        {
            XmlValidationError objError = obj as XmlValidationError;
            // Null, or an object of another type, is never equal.
            if (objError == null)
            {
                return false;
            }
            // Description is compared as a string by value. ErrorData uses == on object, which
            // compares references, so two errors holding equal but separate data objects are not
            // equal.
            if ((objError.mstrDescription == this.mstrDescription) && (objError.mobjErrorData == this.mobjErrorData))
            {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
