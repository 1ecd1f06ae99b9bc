/*
 * Exposes each row of VW_LOST_CHEMISTRY through getters only, with no setters. Each getter
 * converts the named column with Convert, so the columns that use ToString give an empty string
 * for DBNull, while the numeric and date getters throw on it, except Motive. SelectAll reads the
 * whole view. SelectByMessage keeps only the rows whose LOST_DATE falls within a TopMessage's
 * StartDate and EndDate, passed as positional parameters. CreateNew gives the base class a blank
 * instance of the same type.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

using Bridevan.Biblioteca.DatabaseLib;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    /// <summary>
    /// Read-only rows of VW_LOST_CHEMISTRY, which are losses of chemicals. There are no key fields.
    /// </summary>
    [DataObject]
    public class ViewLostChemistry : PsicoDataObject
    {
        #region "Constructor"

        public ViewLostChemistry()
            : base("VW_LOST_CHEMISTRY")
        {
        }

        #endregion

        #region "Properties"

        public Int64 TopMessageID
        {
            get
            {
                // No DBNull check, so a null top_message_id throws InvalidCastException.
                return Convert.ToInt64(this["top_message_id"]);
            }
        }

        public Int64 Motive
        {
            get
            {
                // Numeric code read from MOTIVE; a DBNull there yields -1.
                if (this["MOTIVE"] is DBNull)
                    return -1;
                // Any stored value that Convert.ToInt64 accepts is returned, so a stored 3 gives
                // 3.
                return Convert.ToInt64(this["MOTIVE"]);
            }
        }

        public String CodeDCB
        {
            get
            {
                // Convert.ToString turns DBNull into an empty string, so this getter needs no
                // explicit null check.
                return Convert.ToString(this["PRODUCT_CODE_DCB"]);
            }
        }

        public String ManufactureGroupNumber
        {
            get
            {
                return Convert.ToString(this["MANUFACTURE_GROUP_NUMBER"]);
            }
        }

        public String SupplierCNPJ
        {
            get
            {
                return Convert.ToString(this["SUPPLIER_CNPJ"]);
            }
        }

        public Double LostLength
        {
            get
            {
                // The quantity may be fractional; LostMeasureType gives its unit.
                return Convert.ToDouble(this["LOST_LENGTH"]);
            }
        }

        public Int64 LostMeasureType
        {
            get
            {
                // Like TopMessageID, this throws on DBNull, since there is no -1 fallback as in
                // Motive.
                return Convert.ToInt64(this["LOST_MEASURE_TYPE"]);
            }
        }

        public DateTime LostDate
        {
            get
            {
                // A DBNull LOST_DATE makes Convert.ToDateTime throw.
                return Convert.ToDateTime(this["LOST_DATE"]);
            }
        }

        #endregion

        #region "Methods"

        public static List<ViewLostChemistry> SelectAll()
        {
            // No filter, so every row of the view is loaded into the list.
            return new ViewLostChemistry().SelectInternal(new List<ViewLostChemistry>(), "SELECT * FROM VW_LOST_CHEMISTRY") as List<ViewLostChemistry>;
        }

        /// <summary>
        /// Filters on LOST_DATE, not a transfer date. The range is inclusive at both ends,
        /// StartDate through EndDate.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<ViewLostChemistry> SelectByMessage(TopMessage topMessage)
        {
            ViewLostChemistry dataobject = new ViewLostChemistry();
            List<ViewLostChemistry> datalist = new List<ViewLostChemistry>();
            // The two ? markers are bound by position, so StartDate must come before EndDate in
            // the call below.
            string strsql = "SELECT * FROM VW_LOST_CHEMISTRY WHERE ((LOST_DATE >= ?) AND (LOST_DATE <= ?))";

            // topMessage is read before the query runs, so a null argument throws
            // NullReferenceException here.
            return dataobject.SelectInternal(datalist,
                                             strsql,
                                             topMessage.StartDate, topMessage.EndDate) as List<ViewLostChemistry>;
        }

        public override DataObject CreateNew()
        {
            // Returns a blank instance already bound to VW_LOST_CHEMISTRY by the default
            // constructor.
            return new ViewLostChemistry();
        }

        #endregion

        #region "PsicoDataObject Methods"

        protected override String[] ReadOnlyFields
        {
            // Empty, because this type has no setters that could write a field.
            get { return new string[] { }; }
        }
        /// <summary>
        /// Nothing here is keyed, so nothing is written back.
        /// </summary>
        protected override String[] PrimaryKeyFields
        {
            get
            {
                return new String[] { };
            }
        }

        #endregion
    }
}
