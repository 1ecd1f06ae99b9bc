#pragma warning disable 1591
using Bridevan.Biblioteca.DatabaseLib.DataObject;


namespace Caldazo.Psicotropicos.Lib.DataObjects
{
	/// <summary>
	/// Operation type codes.
	/// </summary>
    public class OperationTypes
    {
		//constantes
		public const int OP_PURCHASE=1;
		/// <summary>
		/// Codes for the kind of stock movement: purchase, sale, transfer or loss.
		/// </summary>
		public const int OP_SELL=2;
		public const int OP_TRANSFER=3;
		public const int OP_LOST=4;
        /// <summary>
        /// Constructs a new <see cref="OperationTypes"/>.
        /// </summary>
        public OperationTypes()
	    {
        }
    }
}
#pragma warning restore 1591
