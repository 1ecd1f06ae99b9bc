/*
 * Reads the VW_DOCTOR view as objects with an id, a name and a full name, loading one row by id
 * through a parameterized query. Text getters return an empty string for database nulls, and id is
 * declared both read-only and the sole primary key.
 */
using System;
using System.ComponentModel;
using Bridevan.Biblioteca.DatabaseLib;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject]
    public class ViewDoctor : PsicoDataObject
    {
        public ViewDoctor()
            : base("VW_DOCTOR")
        { }

        public ViewDoctor(long lngId)
            : this()
        {
            // The id binds to the ? placeholder, and SelectInternal runs the query on this
            // instance.
            this.SelectInternal("SELECT * FROM VW_DOCTOR WHERE ID = ?", new object[] { lngId });
        }

        public long Id
        {
            get { return Convert.ToInt64(base["ID"]); }
            set { base["ID"] = value; }
        }

        public string Name
        {
            get {
                // DBNull becomes an empty string; any other value must already be a string or the
                // cast throws.
                if (base["NAME"] == DBNull.Value)
                    return "";
                else
                    return (string)base["NAME"]; 
            }
            set { base["NAME"] = value; }
        }

        public string FullName
        {
            get { 
                if (base["FULL_NAME"] == DBNull.Value)
                    return "";
                else
                    return (string)base["FULL_NAME"]; 
            }
            set { base["FULL_NAME"] = value; }
        }


        /// <summary>
        /// Cria uma nova instância vazia.
        /// </summary>
        /// <returns></returns>
        public override DataObject CreateNew()
        {
            return new ViewDoctor();
        }

        protected override string[] ReadOnlyFields
        {
            get
            {
                string[] str = { "id" };
                return str;
            }
        }


        protected override string[] PrimaryKeyFields
        {
            get
            {
                string[] str = { "id" };
                return str;
            }
        }
    }
}
