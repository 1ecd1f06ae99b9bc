/*
 * Maps rows of the software_avaliation table to typed properties that read and write columns by
 * name, and provides static queries over evaluations by id, product, security key, e-mail, search
 * text or month. An instance is filled through SelectInternal, either by the id constructor or by
 * a static Select method that returns that same instance. Lists come back as
 * List<SoftwareAvaliation> or as a DataSet joined with product and customer names. Insert, Update
 * and Delete are exposed as static wrappers for object data sources. Some queries bind values to ?
 * placeholders in argument order; others splice numbers straight into the SQL text.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Collections.Generic;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace SoftwareERP.Lib.DataObjects
{
    /// <summary>
    /// The System.ComponentModel DataObject attribute, together with the DataObjectMethod
    /// attributes below, lets data source designers list this class and its select, insert, update
    /// and delete methods.
    /// </summary>
    [DataObject]
    public class SoftwareAvaliation : DataObject
    {

        public SoftwareAvaliation() : base("software_avaliation")
        {
        }

        public SoftwareAvaliation(long lngID)
            : this()
        {
            // The single placeholder is bound to lngID, so this loads the row whose primary key
            // matches.
            SelectInternal("SELECT * FROM software_avaliation WHERE id=?", lngID);
        }


        /// <summary>
        /// Coluna que representa o ID do registro na tabela
        /// </summary>
        public long ID
        {
            get { return Convert.ToInt64(this["ID"]); }
            set { this["ID"] = value; }
        }


        /// <summary>
        /// Codigo do cliente 
        /// </summary>
        public long CustomerID
        {
            // A NULL customer reads as 0 rather than reaching Convert.ToInt64, which throws
            // InvalidCastException on DBNull; 0 therefore means the evaluation has no linked
            // customer.
            get { return Convert.ToInt64(this["CUSTOMER_ID"] == DBNull.Value ? 0 : this["CUSTOMER_ID"]); }
            set { this["CUSTOMER_ID"] = value; }
        }


        /// <summary>
        /// E-mail de quem fez a avaliação
        /// </summary>
        public string Email
        {
            // Convert.ToString turns DBNull into an empty string, so every text property here
            // reads a NULL column as "".
            get { return Convert.ToString(this["EMAIL"]); }
            set { this["EMAIL"] = value; }
        }

        public string Name
        {
            get { return Convert.ToString(this["NAME"]); }
            set { this["NAME"] = value; }
        }

        /// <summary>
        /// Cidade
        /// </summary>
        public string City
        {
            get { return Convert.ToString(this["CITY"]); }
            set { this["CITY"] = value; }
        }

        public string State
        {
            get { return Convert.ToString(this["STATE"]); }
            set { this["STATE"] = value; }
        }

        public string Telephone
        {
            get { return Convert.ToString(this["TELEPHONE"]); }
            set { this["TELEPHONE"] = value; }
        }

        public bool NewsLetter
        {
            // Unlike CustomerID and the dates, this has no NULL guard, and Convert.ToBoolean
            // throws InvalidCastException on DBNull; ID and ProductID behave the same way.
            get { return Convert.ToBoolean(this["NEWS_LETTER"]); }
            set { this["NEWS_LETTER"] = value; }
        }

        public long ProductID
        {
            get { return Convert.ToInt64(this["PRODUCT_ID"]); }
            set { this["PRODUCT_ID"] = value; }
        }

        /// <summary>
        /// Coluna que representa a chave de segurança da avaliação
        /// </summary>
        public string SecurityKey
        {
            get { return Convert.ToString(this["SECURITY_KEY"]); }
            set { this["SECURITY_KEY"] = value; }
        }

        /// <summary>
        /// Coluna que representa a data/hora que esta licença expirará
        /// </summary>
        public DateTime ExpirationDate
        {
            // A NULL date reads as DateTime.MinValue, as do StartDate, LastAcessDate and
            // DownloadDate, so callers compare against MinValue to detect an unset date.
            get { return Convert.ToDateTime(this["EXPIRATION_DATE"] == DBNull.Value ? DateTime.MinValue : this["EXPIRATION_DATE"]); }
            set { this["EXPIRATION_DATE"] = value; }
        }

        /// <summary>
        /// Coluna que representa a data de início da avaliação
        /// </summary>
        public DateTime StartDate
        {
            get { return Convert.ToDateTime(this["START_DATE"] == DBNull.Value ? DateTime.MinValue : this["START_DATE"]); }
            set { this["START_DATE"] = value; }
        }


        public DateTime LastAcessDate
        {
            get { return Convert.ToDateTime(this["LAST_ACCESS_DATE"] == DBNull.Value ? DateTime.MinValue : this["LAST_ACCESS_DATE"]); }
            set { this["LAST_ACCESS_DATE"] = value; }
        }

        public DateTime DownloadDate
        {
            get { return Convert.ToDateTime(this["DOWNLOAD_DATE"] == DBNull.Value ? DateTime.MinValue: this["DOWNLOAD_DATE"]); }
            set { this["DOWNLOAD_DATE"] = value; }
        }

        #region Metódos Obrigatórios

        public override DataObject CreateNew()
        {
            return new SoftwareAvaliation();
        }

        protected override string[] ReadOnlyFields
        {
            get
            {
                // ID is listed as read-only and as the sole primary key field.
                return new string[] { "ID" };
            }
        }

        protected override string[] PrimaryKeyFields
        {
            get
            {
                return new string[] { "ID" };
            }
        }

        #endregion

        #region Métods Objects datasource

        [System.ComponentModel.DataObjectMethod(DataObjectMethodType.Select)]
        public static List<SoftwareAvaliation> SelectByObject(object objDemoDownload)
        {
            string strSql = "select * from software_avaliation where id=?";



            // The object argument goes through Convert.ToInt64, so a boxed int, a long or a
            // numeric string such as "42" all select the row with id 42.
            return (List<SoftwareAvaliation>)new SoftwareAvaliation().SelectInternal(
                                                new List<SoftwareAvaliation>(),
                                                strSql, Convert.ToInt64(objDemoDownload));
        }


        [System.ComponentModel.DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectByFind(string strFindExpression, long lngProductID)
        {

            String[] strParameters;
            string strSql;

            // Only the evaluation's e-mail column is searched by the find expression.
            strParameters = new String[] {"sa.email" };

            // The inner join to product drops evaluations without a matching product, while the
            // left join to customer keeps those without one and leaves customer_name NULL.
            strSql = " select sa.*, cust.name as customer_name, prod.name as product_name \r\n            \r\n                               from ((software_avaliation sa inner join product prod on (prod.id = sa.product_id)) \r\n                                                             left join customer cust on (cust.id = sa.customer_id)) \r\n                               where " + SQLFormat.SuperLike(strParameters, strFindExpression, SQLFormat.EnumSQLLogic.AND, SQLFormat.EnumSQLLogic.AND);

            if (lngProductID > 0)
            {
                // A product id of 0 or less adds no filter, so all products are listed; a positive
                // id is appended to the text as a number.
                strSql += " AND prod.id=" + lngProductID;
            }

            // Newest evaluations, by id, come first.
            strSql += " order by sa.id desc";

            return DataObjectRow.DataSource(strSql);
        }


        [System.ComponentModel.DataObjectMethod(DataObjectMethodType.Select, false)]
        public static List<SoftwareAvaliation> SelectByID(long lngID)
        {

            string strSql = "select * from software_avaliation";
            strSql += " where id=?";

            return (List<SoftwareAvaliation>)new SoftwareAvaliation().SelectInternal(
                                                new List<SoftwareAvaliation>(),
                                                strSql,
                                                lngID);
        }

        [System.ComponentModel.DataObjectMethod(DataObjectMethodType.Update)]
        public static void Update(SoftwareAvaliation objDemoDownload)
        {
            objDemoDownload.Update();
        }

        [System.ComponentModel.DataObjectMethod(DataObjectMethodType.Insert)]
        public static void Insert(SoftwareAvaliation objDemoDownload)
        {
            objDemoDownload.Insert();
        }

        [System.ComponentModel.DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(SoftwareAvaliation objDemoDownload)
        {
            objDemoDownload.Delete();
        }


        #endregion


        #region Métods

        public static SoftwareAvaliation SelectBySecurityKey(long lngProductID, string strSecurityKey)
        {
            SoftwareAvaliation objDemoDownload = new SoftwareAvaliation();
            // Both values bind to the two placeholders in order, product id first; the filled
            // instance is returned with no check here of whether a row matched.
            objDemoDownload.SelectInternal("SELECT * FROM software_avaliation d WHERE d.product_id=? AND d.security_key=?", lngProductID, strSecurityKey);
            return objDemoDownload;

        }

        public static void ChangeCustomerID(long lngOldCustomerID, long lngNewCustomerID)
        {
            string strSql = "Update software_avaliation set customer_id =? where customer_id=?";
            // Arguments are in placeholder order, so the new id goes to the SET clause and the old
            // id to the WHERE clause; every evaluation of the old customer is moved.
            DataObjectRow.ExecuteNonQuery(strSql, lngNewCustomerID, lngOldCustomerID);
        }


        public static SoftwareAvaliation SelectNotStartedAvaliation(long lngProductID, string strEmail)
        {
            SoftwareAvaliation objDemoDownload = new SoftwareAvaliation();
            // The second placeholder receives an empty string, so an evaluation whose key is
            // stored either as an empty string or as NULL counts as not started.
            objDemoDownload.SelectInternal("SELECT * FROM software_avaliation d WHERE d.product_id=? AND ( d.security_key=? OR d.security_key is null ) AND d.email=?", lngProductID, string.Empty, strEmail);
            return objDemoDownload;
        }

        #endregion

        public static SoftwareAvaliation SelectLastDownload(long lngProductID, string strEmail)
        {
            SoftwareAvaliation objDemoDownload = new SoftwareAvaliation();
            // Rows are ordered by descending id, so the highest id for this product and e-mail
            // comes first in the result.
            objDemoDownload.SelectInternal("SELECT * FROM software_avaliation d WHERE d.product_id=? AND d.email=? ORDER BY ID DESC", lngProductID, strEmail);
            return objDemoDownload;
        }

        /// <summary>
        /// verifica como esta a avaliação
        /// -1 - Todas
        ///  0 - Não iniciada
        ///  1 - Em uso
        ///  2 - Encerrada 
        ///  3 - Renovada
        /// </summary>
        /// <param name="intMonth"></param>
        /// <param name="intYear"></param>
        /// <param name="lngProductID"></param>
        /// <param name="intStats"></param>
        /// <returns></returns>
        [System.ComponentModel.DataObjectMethod(DataObjectMethodType.Select, false)]
        public static DataSet SelectAvaliation(int intMonth, int intYear, long lngProductID, int intStats)
        {
            string strSql = string.Empty;

            // Grouping yields one row per evaluation, and status is the sum of purchase statuses
            // for that evaluation's customer; for example two purchases with status 1 and 3 give
            // 4.
            strSql = " select sum(purc.status) as status, sa.*,cust.name as customer_name, prod.name as product_name";
            strSql += "         from software_avaliation sa inner join product prod on (prod.id = sa.product_id)";
            strSql += "                                     left join customer cust on (cust.id = sa.customer_id)";
            // This inner join keeps only evaluations whose customer has at least one purchase, so
            // evaluations with a NULL customer_id are excluded even though customer is
            // left-joined.
            strSql += "                                     inner join purchase purc on (purc.customer_id = sa.customer_id)";

            // manobra para se a estatistica for por data de encerramento ou data de criacoa
            if (intStats == 2)
            {
                // For closed evaluations the month is taken from the expiration date; for every
                // other status, including -1, it is taken from the download date.
                strSql += " WHERE EXTRACT(YEAR FROM(sa.expiration_date)) = ?";
                strSql += " AND EXTRACT(MONTH FROM(sa.expiration_date)) = ?";
            }
            else
            {
                strSql += " WHERE EXTRACT(YEAR FROM(sa.download_date)) = ?";
                strSql += " AND EXTRACT(MONTH FROM(sa.download_date)) = ?";
            }

            // -1 - Todas
            //  0 - Não iniciada
            //  1 - Em uso
            //  2 - Encerrada

            if (intStats != -1)
            {
                if (intStats == 0)
                {
                    // Status 0 keeps evaluations never started, meaning start_date is NULL.
                    strSql += " AND sa.start_date IS NULL";
                }
                else if (intStats == 1)
                {
                    // Status 1 compares only day-of-month values: a start on the 10th matches a
                    // last access on the 11th but not on the 12th, and month and year are not
                    // compared.
                    strSql += " AND ((EXTRACT(DAY FROM(sa.start_date + 1)) = EXTRACT(DAY FROM(sa.last_access_date))))"; ;
                }
                else if (intStats == 3)
                {
                    // Status 3 keeps evaluations whose joined purchase rows have a status other
                    // than 3; status 2 adds no extra filter beyond the expiration month.
                    strSql += " AND purc.status <> " + 3;
                }
            }

            if (lngProductID > 0)
            {
                // As in SelectByFind, a product id of 0 or less leaves all products in.
                strSql += " AND prod.id=" + lngProductID;
            }

            // A row is kept when either name or e-mail is non-empty; if both are empty or NULL the
            // condition is not true and the row is dropped.
            strSql += " AND ((sa.name <> '') OR (sa.email <> '')) ";

            // The GROUP BY names every software_avaliation column read through sa.*, plus both
            // joined names, so a new column added to the table must be listed here too; results
            // come in ascending download date.
            strSql += @" group by   sa.id,
            sa.customer_id,
            sa.email,
            sa.product_id,
            sa.security_key,
            sa.expiration_date,
            sa.start_date,
            sa.download_date,
            sa.last_access_date,
            sa.name,
            sa.telephone,
            sa.city,
            sa.state,
            sa.news_letter,
            prod.name,
            cust.name order by sa.download_date ";

            // Year is passed before month, matching the order of the two placeholders added above.
            if (intStats == 2)
            {
                return DataObjectRow.DataSource(strSql, intYear, intMonth, DateTime.Now.Date);
            }
            else
            {
                return DataObjectRow.DataSource(strSql, intYear, intMonth);
            }


        }
    }
}
