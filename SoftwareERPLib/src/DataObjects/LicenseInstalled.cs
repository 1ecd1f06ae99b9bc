using System;
using System.ComponentModel;
using System.Text;
using System.Data;
using System.Collections.Generic;
using System.Collections.Specialized;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace SoftwareERP.Lib.DataObjects
{
    /// <summary>
    /// Data object for one row of LICENSE_INSTALLED: one installation of a license on a named
    /// machine, with its security key.
    /// </summary>
    [DataObject]
    public class LicenseInstalled : DataObject
    {
        public LicenseInstalled() : base("LICENSE_INSTALLED")
        {
        }
        /// <summary>
        /// Loads the row whose id equals lngID into this new instance.
        /// </summary>
        public LicenseInstalled(long lngID): this() 
        {
            SelectInternal( "select * from license_installed where id=?", lngID);
        }

        /// <summary>
        /// Coluna que representa o ID do registro na tabela
        /// </summary>
        public long ID
        {
            get { return Convert.ToInt64( this[ "ID"] ); }
            set { this["ID"] = value; }
        }

        
        /// <summary>
        /// Coluna que representa o código o qual esta licença pertece
        /// </summary>
        public long LicenseID
        {
            get { return Convert.ToInt64(this["LICENSE_ID"]); }
            set { this["LICENSE_ID"] = value; }
        }

        /// <summary>
        /// Coluna que representa a chave de segurança da instalação
        /// </summary>
        public string SecurityKey
        {
            get { return Convert.ToString(this["SECURITY_KEY"]); }
            set { this["SECURITY_KEY"] = value; }
        }


        /// <summary>
        /// Coluna que representa o nome do computador da instalação
        /// </summary>
        public string PcName
        {
            get { return Convert.ToString(this["PC_NAME"]); }
            set { this["PC_NAME"] = value; }
        }

        #region

        public override DataObject CreateNew()
        {
           return new LicenseInstalled();
        }

        protected override string[] ReadOnlyFields
        {
            get
            {
                // ID is both read-only and the primary key, so rows are addressed by ID and the ID
                // value is never written through this object.
                return new string[] {"ID"};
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

        [System.ComponentModel.DataObjectMethod(DataObjectMethodType.Update)]
        public static void Update( LicenseInstalled objLicenseInstalled)
        {
            objLicenseInstalled.Update();
        }

        [System.ComponentModel.DataObjectMethod(DataObjectMethodType.Insert)]
        public static void Insert( LicenseInstalled objLicenseInstalled)
        {
            objLicenseInstalled.Insert();
        }

        [System.ComponentModel.DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete( LicenseInstalled objLicenseInstalled)
        {
            objLicenseInstalled.Delete();
        }

        #endregion

        /// <summary>
        /// Retorna os dados p/ um data source
        /// </summary>
        /// <param name="lngLicenseID"></param>
        /// <returns></returns>
        public static List<LicenseInstalled> SelectByLicense(long lngLicenseID)
        {
            // Returns every installation of the license. The query sets no order.
            string strSql = "select * from License_Installed where license_id=?";


            return (List<LicenseInstalled>)new LicenseInstalled().SelectInternal(
                                                new List<LicenseInstalled>(),
                                                strSql,
                                                lngLicenseID);
        }

        public static List<LicenseInstalled> SelectByLicense(long lngLicenseID, string strSecurityKey)
        {
            // Narrows the result to installations of the license that also carry the given key.
            // Values bind by position: license id first, then key.
            string strSql = "select * from License_Installed where license_id=? and security_key = ? ";


            return (List<LicenseInstalled>)new LicenseInstalled().SelectInternal(
                                                new List<LicenseInstalled>(),
                                                strSql,
                                                lngLicenseID, strSecurityKey);
        }

        public static List<LicenseInstalled> SelectByCustomerProduct(long lngCustomerID, long lngProductID, string strSecurityKey)
        {
            //todas as instalacoes com a chave de segurança informada,
            //cuja licença esta ativada
            StringBuilder objStrSql = new StringBuilder();
            // The join lets the license's product, customer and activation flag filter each
            // installation. Only installations with the given key are returned.
            objStrSql.Append(@"SELECT li.*  
                              FROM license l inner join license_installed li on ( li.license_id=l.id )
                              
                              WHERE l.product_id=? and l.customer_id=? 
                                AND  l.activated=? AND li.security_key=?");


            // Values bind by position: product before customer, as in the SQL. The third value is
            // true, so only activated licenses match. Swapping the two ids still compiles but
            // queries a different pairing.
            return (List<LicenseInstalled>)new LicenseInstalled().SelectInternal(
                                                new List<LicenseInstalled>(),
                                                objStrSql.ToString(),
                                                lngProductID,
                                                lngCustomerID,
                                                true, strSecurityKey);
        }


        /// <summary>
        /// Seleciona todas as instalações que não estão revogadas de acordo com os parâmetros
        /// </summary>
        /// <param name="lngProductID"></param>
        /// <param name="lngCustomerID"></param>
        /// <param name="dtExpirationDate"></param>
        /// <param name="objLicenseParams"></param>
        /// <returns></returns>
        public static DataSet SelectInstallationsByParams(long lngProductID, long lngCustomerID, DateTime dtExpirationDate, NameValueCollection objLicenseParams)
        {
            // Same query with no free-text filter on license_params.
            return (SelectInstallationsByParams(lngProductID, lngCustomerID, dtExpirationDate, objLicenseParams, string.Empty));
        }

        public static DataSet SelectInstallationsByParams(long lngProductID, long lngCustomerID, DateTime dtExpirationDate, NameValueCollection objLicenseParams, string strFindParams)
        {
            //todas as instalações que não estão revogadas,
            //que a licença não foi revogada e nao esta expirada          
            StringBuilder objStrSql = new StringBuilder();
            // ExpirationDate, PcName and LastAccessDate become the column names of the returned
            // DataSet, so renaming an alias changes what callers bind to. The expiry bound is
            // inclusive: a license expiring exactly at dtExpirationDate is kept.
            objStrSql.Append(@"SELECT l.expiration_date as ExpirationDate, li.id, li.pc_name as PcName, last_access_date as LastAccessDate  
                              FROM license l inner join license_installed li on ( li.license_id=l.id )
                              WHERE l.product_id=? and l.customer_id=? 
                                AND l.expiration_date>=? AND l.activated=? ");

            // Only an empty string skips this filter. Any other text adds a condition on
            // l.license_params, joined by AND.
            if (strFindParams != string.Empty)
            {
                objStrSql.Append("  AND ").Append(SQLFormat.SuperLike("l.license_params", strFindParams));
            }

            // montando os paramentros para realizar a pesquisa
            string strParameters = SoftwareERPLib.Util.Convert.CollectionToString(objLicenseParams);
            // Each '&'-separated piece becomes its own LIKE condition joined by AND, so a row must
            // match every piece. For "a&b", two conditions are added. Empty pieces from a doubled
            // or trailing separator, or from an empty collection, are skipped so no empty LIKE is
            // built.
            string[] strParamters = strParameters.Split('&');
            // montando o restante da pesquisa de acordo com o que foi mandado
            foreach (string strParameter in strParamters)
            {
                if (strParameter != string.Empty)
                {
                    objStrSql.Append(" AND ");
                    objStrSql.Append(SQLFormat.Like("license_params", strParameter, true, true));
                }
            }

            string strSql = objStrSql.ToString();
            // Only four values are passed, one per placeholder in the base query. The appended
            // conditions must therefore not add any '?' placeholders.
            return DataObjectRow.DataSource(strSql,lngProductID, lngCustomerID, dtExpirationDate, true);
        }


        /// <summary>
        /// Deleta todos os registro de instalções da licença que esta sendo passados.
        /// </summary>
        /// <param name="lngLicenseID"></param>
        public static void DeleteByLicense(long lngLicenseID)
        {
            // Removes every installation of the license at once, whatever its key or machine.
            string strSql = "delete from license_installed where license_id=?";
            DataObjectRow.ExecuteNonQuery(strSql, lngLicenseID);
        }

        /// <summary>
        /// Seleciona todas as instalações que não estão revogadas , expirada darcordo com o produto e o usuario passados
        /// </summary>
        /// <param name="lngProductID"></param>
        /// <param name="lngCustomerID"></param>
        /// <param name="dtExpirationDate"></param>
        /// <param name="objLicenseParams"></param>
        /// <param name="strSecurityKey"></param>
        /// <returns></returns>
        public static List<LicenseInstalled> SelectByLicenseExpired(long lngProductID, long lngCustomerID, DateTime dtExpirationDate, NameValueCollection objLicenseParams, string strSecurityKey)
        {
            //todas as instalações que estão revogadas, 
            //que a licença nao foi revogada e que esta expirada
            StringBuilder objStrSql = new StringBuilder();
            // Mirror of SelectInstallationsByParams with the bound reversed to <=. A license
            // expiring exactly at dtExpirationDate matches both queries. Only installations with
            // the given key are returned.
            objStrSql.Append(@"SELECT li.* 
                              FROM license l inner join license_installed li on (li.license_id=l.id)
                              WHERE l.product_id=? and l.customer_id=? 
                                AND l.expiration_date<=? AND l.activated=? 
                                AND li.security_key = ? 
                             ");

            // montando os paramentros para realizar a pesquisa
            string strParameters = SoftwareERPLib.Util.Convert.CollectionToString(objLicenseParams);
            // Same splitting as in SelectInstallationsByParams: each non-empty '&' piece adds an
            // AND LIKE on l.license_params.
            string[] strParamters = strParameters.Split('&');
            // montando o restante da pesquisa de acordo com o que foi mandado
            foreach (string strParameter in strParamters)
            {
                if (strParameter != string.Empty)
                {
                    objStrSql.Append(" AND ");
                    objStrSql.Append(SQLFormat.Like("l.license_params", strParameter, true, true));
                }
            }

            string strSql = objStrSql.ToString();
            // Five values bind in placeholder order, the fourth being true for activated licenses.
            // The appended LIKE conditions must not add placeholders.
            return (List<LicenseInstalled>)new LicenseInstalled().SelectInternal(
                                                                    new List<LicenseInstalled>(),
                                                                    strSql,
                                                                    lngProductID, 
                                                                    lngCustomerID, 
                                                                    dtExpirationDate, 
                                                                    true,                                                                     
                                                                    strSecurityKey);
        }


        /// <summary>
        /// Seleciona as licensas expiradas 
        /// </summary>
        /// <param name="lngProductID"></param>
        /// <param name="lngCustomerID"></param>
        /// <param name="dtExpirationDate"></param>
        /// <returns></returns>
        public static List<LicenseInstalled> SelectByLicenseExpired(long lngProductID, long lngCustomerID, DateTime dtExpirationDate)
        {
            //todas as instalações que estão revogadas, 
            //que a licença nao foi revogada e que esta expirada
            StringBuilder objStrSql = new StringBuilder();
            objStrSql.Append(@"SELECT l.* 
                              FROM license l
                              WHERE l.product_id=? and l.customer_id=? 
                                AND l.expiration_date<=? AND l.activated=? 
                                
                             ");
            
            string strSql = objStrSql.ToString();
            return (List<LicenseInstalled>)new LicenseInstalled().SelectInternal(
                                                                    new List<LicenseInstalled>(),
                                                                    strSql,
                                                                    lngProductID,
                                                                    lngCustomerID,
                                                                    dtExpirationDate,
                                                                    true);
        }

    }
}
