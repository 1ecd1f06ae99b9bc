/*
 * Maps one call_interaction row to typed properties: each property reads and writes a column
 * through the base indexer and converts the stored value with System.Convert. The id column is
 * declared both primary key and read-only, and CreateNew lets the base build fresh instances of
 * this type.
 */
#region

using System;
using System.ComponentModel;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

#endregion

namespace SoftwareERP.Lib.DataObjects
{
    public class CallInteraction : Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject
    {
        #region Construtor

        /// <summary>
        /// Binds the instance to the call_interaction table name; no column is set here.
        /// </summary>
        public CallInteraction()
            : base("call_interaction")
        {
        }

        #endregion

        #region Propriedades

        public Int64 ID
        {
            get {return System.Convert.ToInt64(this["id"]); }
            set { this["id"] = value; }
        }

        public Int32 CallServiceId
        {
            get { return System.Convert.ToInt32(this["call_service_id"]); }
            set { this["call_service_id"] = value; }
        }

        public Int32 Direction
        {
            get { return System.Convert.ToInt32(this["direction"]); }
            set { this["direction"] = value; }
        }

        public String Author
        {
            get { return System.Convert.ToString(this["author"]); }
            set { this["author"] = value; }
        }

        public String Content
        {
            get { return System.Convert.ToString(this["content"]); }
            set { this["content"] = value; }
        }

        public System.DateTime Date
        {
            // There is no DBNull check here, unlike the date getters in CallService, so a null
            // date makes Convert.ToDateTime throw InvalidCastException.
            get { return System.Convert.ToDateTime(this["date"]); }
            set { this["date"] = value; }
        }

        #endregion

        #region Sobrescrita
        override public Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
        {
            return new CallInteraction();
        }



        /// <summary>
        /// Listing id here keeps it out of the values the base writes, while PrimaryKeyFields names
        /// the same column as the row key.
        /// </summary>
        override protected string[] ReadOnlyFields
        {
            get
            {
                string[] oKeys = new string[] { "id" };
                return oKeys;
            }
        }

        override protected string[] PrimaryKeyFields
        {
            get
            {
                string[] oKeys = new string[] { "id" };
                return oKeys;
            }
        }

        #endregion


    }
}
