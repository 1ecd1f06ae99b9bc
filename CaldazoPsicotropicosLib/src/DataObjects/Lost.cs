/*
 * Maps one row of the LOST table onto typed properties on top of PsicoDataObject. PsicoDataObject
 * keeps the column values by name and runs the SQL. An instance is loaded by id or by exact lost
 * date. Static helpers list every row, insert, update or delete a row, and repoint the rows in a
 * date range to another top message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Bridevan.Biblioteca.DatabaseLib;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.ComponentModel;

namespace Caldazo.Psicotropicos.Lib.DataObjects {
    /// <summary>
    /// This object represents the properties and methods of a Lost. 
    /// </summary>
    [DataObject]
    public class Lost : PsicoDataObject {

        #region Constructors

        /// <summary>
        /// Construtor, e cria um novo Lost.
        /// </summary>
        public Lost()
            : base("LOST") {
            // TopMessageID starts at ViewMessage.DEFAULT_MESSAGE_ID, which is 0, so the column
            // already has a value before any load or insert.
            TopMessageID = ViewMessage.DEFAULT_MESSAGE_ID;
        }

        /// <summary>
        /// Contrutor, cria um Lost apartir de um Id
        /// </summary>
        /// <param name="lngID">ID do Lost</param>
        public Lost(long lngID)
            : this() {
            // The id is bound to the ? placeholder and is not written into the SQL text.
            SelectInternal("SELECT * FROM lost where id=?", lngID);
        }

        #endregion

        /// <summary>
        /// Loads into a fresh object and uses Id &gt; 0 as the test for a match. With no row for
        /// the date it returns null.
        /// </summary>
        public static Lost GetFromDate(DateTime dtLostDate) {
            Lost objLost = new Lost();
            objLost.SelectInternal("SELECT * FROM lost WHERE lost_date=?", dtLostDate);
            if (objLost.Id > 0) {
                return objLost;
            }
            return null;           
        }    
        #region Properties

        public long Id {
            get { return Convert.ToInt64(base["ID"]); }
            set { base["ID"] = value; }
        }

        public long TopMessageID {
            get { return Convert.ToInt64(base["top_message_id"]); }
            set { base["top_message_id"] = value; }
        }

        public DateTime LostDate {
            get { return Convert.ToDateTime(base["LOST_DATE"]); }
            set { base["LOST_DATE"] = value; }
        }

        /// <summary>
        /// Both bounds are inclusive, so rows dated exactly dateStart or exactly dateEnd are moved
        /// too. The Lost created here is only a way to reach InternalExecuteNonQuery and is never
        /// loaded or saved.
        /// </summary>
        public static void MoveToTopMessage(long topMessageId, DateTime dateStart, DateTime dateEnd) {
            Lost objLost = new Lost();
            objLost.InternalExecuteNonQuery("UPDATE LOST SET TOP_MESSAGE_ID = ? WHERE ((LOST_DATE >= ?) AND (LOST_DATE <= ?))",topMessageId, dateStart, dateEnd);
        }

        #endregion

        #region ResultList

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Lost> SelectAll() {
            return (new Lost()).SelectInternal(new List<Lost>(), "select * from LOST") as List<Lost>;
        }

        #endregion
        #region Operation

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static Lost Insert(Lost l) {
            return (Lost)l.Insert();
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static Lost Update(Lost l) {
            return (Lost)l.Update();
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(Lost l) {
            l.Delete();
        }

        #endregion
        #region Internal

        /// <summary>
        /// Hands the base class a new Lost. Its constructor has already set TopMessageID to the
        /// default.
        /// </summary>
        public override DataObject CreateNew() {
            return new Lost();
        }

        /// <summary>
        /// id can be neither written by the base class nor changed, because it is also the only
        /// primary-key column.
        /// </summary>
        protected override string[] ReadOnlyFields {
            get { return new string[] { "id" }; }
        }

        protected override string[] PrimaryKeyFields {
            get { return new string[] { "id" }; }
        }

        #endregion
    }
}
