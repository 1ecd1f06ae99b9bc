/*
 * Keeps user-facing messages in SYSTEM_MESSAGE, each with a type, a date and a text stored as
 * UTF-8 bytes. Static members read the newest messages and delete those older than 40 days. The
 * Count property counts all rows in the table. SyncRoot hands callers one shared lock object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

using Bridevan.Biblioteca.DatabaseLib;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    /// <summary>
    /// Messages that concern the user
    /// </summary>
    [DataObject]
    public class SystemMessage : PsicoDataObject
    {
        private const int MAX_RECORDS = 500;

        #region "Messages Types"
        /// <summary>
        /// Stored as plain integers in MESSAGE_TYPE. The getter casts any stored integer back, so a
        /// value outside 0 to 2 becomes an unnamed enum value rather than an error.
        /// </summary>
        public enum MessageTypes
        {
            Info = 0,
            Warning = 1,
            Error = 2
        }
        #endregion

        #region "Constructor"
        public SystemMessage()
            : base("SYSTEM_MESSAGE")
        {
        }

        public SystemMessage(Int64 id)
            : this()
        {
            // Unlike the other queries, the id is written into the SQL text instead of being bound
            // to a ? placeholder; as an Int64 it formats as an integer literal.
            string strSQL = string.Format("SELECT * FROM SYSTEM_MESSAGE WHERE ID = {0}", id);
            base.SelectInternal(strSQL);
        }
        #endregion

        #region "Properties"
        public MessageTypes MessageType
        {
            get
            {
                return (MessageTypes)Convert.ToInt32(this["MESSAGE_TYPE"]);
            }

            set
            {
                this["MESSAGE_TYPE"] = (int)value;
            }
        }

        public DateTime MessageDate
        {
            get
            {
                return Convert.ToDateTime(this["MESSAGE_DATE"]);
            }

            set
            {
                this["MESSAGE_DATE"] = value;
            }
        }

        public string Text
        {
            get
            {
                // If the column does not hold a byte array, the as cast gives null and GetString
                // then throws ArgumentNullException.
                byte[] buffer = this["MESSAGE_TEXT"] as byte[];

                return System.Text.Encoding.UTF8.GetString(buffer);
            }

            set
            {
                // Assigning null throws ArgumentNullException from GetBytes; an empty string
                // stores an empty byte array.
                byte[] buffer = System.Text.Encoding.UTF8.GetBytes(value);

                this["MESSAGE_TEXT"] = buffer;
            }
        }

        public int Count
        {
            get
            {
                // Counts every row of SYSTEM_MESSAGE, not only this instance's, and runs a new
                // query on each read.
                DataObjectRow row = DataObjectRow.SelectSingle("SELECT COUNT(ID) AS MESSAGE_COUNT FROM SYSTEM_MESSAGE");
                int value = Convert.ToInt32(row["MESSAGE_COUNT"]);

                return value;
            }
        }
        #endregion

        #region "Methods"

        public override DataObject Insert()
        {
            // Adds nothing to the base Insert.
            return base.Insert();
        }

        public static List<SystemMessage> SelectAll()
        {
            StringBuilder sql = new StringBuilder();

            // The fragment from SQLFormat.Limit(100) is placed between SELECT and the column list,
            // and the ORDER BY puts the newest messages first.
            sql.Append("SELECT ").Append(SQLFormat.Limit(100));
            sql.Append(" * FROM SYSTEM_MESSAGE ORDER BY MESSAGE_DATE DESC");

            return new SystemMessage().SelectInternal(new List<SystemMessage>(), sql.ToString()) as List<SystemMessage>;
        }

        public static void DeleteOldMessages()
        {
            // The cutoff is the current local time minus 40 days. Because of <=, a message stamped
            // exactly at the cutoff tick is deleted too.
            DateTime daysToSubtract = DateTime.Now - TimeSpan.FromDays(40);

            SystemMessage dataobject = new SystemMessage();

            string strsql = "DELETE FROM SYSTEM_MESSAGE WHERE MESSAGE_DATE <= ?";

            dataobject.InternalExecuteNonQuery(strsql, daysToSubtract);
        }

        /// <summary>
        /// Static, so any lock taken on it is shared by every instance and thread in the
        /// application domain.
        /// </summary>
        private static object mobjSyncRoot = new object();

        public static object SyncRoot
        {
            get
            {
                return mobjSyncRoot;
            }
        }

        public override DataObject CreateNew()
        {
            return new SystemMessage();
        }

        #endregion

        #region "PsicoDataObject Methods"

        protected override String[] ReadOnlyFields
        {
            get { return new string[] { "id" }; }
        }
        protected override String[] PrimaryKeyFields
        {
            get
            {
                return new String[] { "id" };
            }
        }

        #endregion

    }
}
