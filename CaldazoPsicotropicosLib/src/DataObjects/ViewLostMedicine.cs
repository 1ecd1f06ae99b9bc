/*
 * Reads rows of VW_LOST_MEDICINE through getter-only properties; each row holds a lost quantity of
 * a product and manufacture group, with its date and motive. The two static selects return either
 * all rows or those whose LOST_DATE lies within a TopMessage's start and end dates. No key or
 * read-only columns are declared, and nothing here writes to the view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject()]
    public class ViewLostMedicine : PsicoDataObject
    {

        public ViewLostMedicine()
            : base("VW_LOST_MEDICINE")
        {
        }

        public long TopMessageID
        {
            get { return Convert.ToInt64(this["top_message_id"]); }
        }

        public long Motive
        {
            // A DBNull MOTIVE returns -1 instead of letting Convert.ToInt64 throw.
            get 
            {
                if (this["MOTIVE"] != DBNull.Value)
                {
                    return Convert.ToInt64(this["MOTIVE"]); 
                }
                return -1;
            }
        }

        public string ProductMS
        {
            get { return Convert.ToString(this["PRODUCT_MS"]); }
        }

        public string ManufactureGroupNumber
        {
            get { return Convert.ToString(this["MANUFACTURE_GROUP_NUMBER"]); }
        }

        public long LostLength
        {
            get { return Convert.ToInt64(this["LOST_LENGTH"]); }
        }

        public DateTime LostDate
        {
            get { return Convert.ToDateTime(this["LOST_DATE"]); }
        }

        /// <summary>
        /// Retorna todos os medicamentos extraviados
        /// </summary>
        /// <returns>Lista de medicamentos extraviados</returns>
        public static List<ViewLostMedicine> SelectAll()
        {
            // Returns every row of the view, unfiltered and without an ORDER BY.
            return new ViewLostMedicine().SelectInternal(new List<ViewLostMedicine>(), "SELECT * FROM VW_LOST_MEDICINE") as List<ViewLostMedicine>;
        }

        /// <summary>
        /// Retorna os medicamentos extraviados por mensagem
        /// </summary>
        /// <param name="topMessage">Mensagem que será objeto de pesquisa</param>
        /// <returns>Lista de medicamentos extraviados</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static List<ViewLostMedicine> SelectByMessage(TopMessage topMessage)
        {
            ViewLostMedicine lostMedicine = new ViewLostMedicine();
            List<ViewLostMedicine> lstLostMedicine = new List<ViewLostMedicine>();

            // Both bounds are inclusive, with StartDate and EndDate bound to the placeholders in
            // that order. A null topMessage throws NullReferenceException before any query runs.
            string strSQL = @"SELECT * FROM VW_LOST_MEDICINE WHERE ((LOST_DATE >= ?) AND (LOST_DATE <= ?))";

            return lostMedicine.SelectInternal(lstLostMedicine, strSQL, topMessage.StartDate, topMessage.EndDate) as List<ViewLostMedicine>;
        }

        public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
        {
            return new ViewLostMedicine();
        }

        protected override string[] ReadOnlyFields
        {
            get { return new string[] { }; }
        }

        /// <summary>
        /// Empty arrays declare no primary key or read-only column for this view.
        /// </summary>
        protected override string[] PrimaryKeyFields
        {
            get { return new string[] { }; }
        }
    }
}
