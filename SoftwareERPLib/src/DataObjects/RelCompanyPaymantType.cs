/*
 * Maps a REL_COMPANY_PAYMANT_TYPE row, which pairs a company id with a payment type id, and offers
 * static DataObjectMethod queries plus write wrappers around the inherited Insert, Update and
 * Delete. List queries fill a new List<RelCompanyPaymantType> through SelectInternal, and the
 * joined queries return a DataSet through DataObjectRow.DataSource. No getter checks for DBNull,
 * so every mapped column must hold a value when it is read.
 */
#region

using System;
using System.Data;
using System.ComponentModel;
using System.Collections.Generic;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

#endregion

namespace SoftwareERP.Lib.DataObjects
{
    [DataObject]
    public  class RelCompanyPaymantType : Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject
    {
        #region Construtor

        public RelCompanyPaymantType() : base("REL_COMPANY_PAYMANT_TYPE")
        {
        }

        #endregion

        #region Propriedades

        public Int64 ID
        {
            get {return System.Convert.ToInt64(this["ID"]); }
            set { this["ID"] = value; }
        }
        public Int64 CompanyID
        {
            get { return System.Convert.ToInt64(this["company_id"]); }
            set { this["company_id"] = value; }
        }

        public Int64 PaymantTypeID
        {
            get { return Convert.ToInt64(this["paymant_type_id"]); }
            set { this["paymant_type_id"] = value; }
        }

        #endregion

        #region Sobrescrita
        override public Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
        {
            return new RelCompanyPaymantType();
        }

        

        override protected string[] ReadOnlyFields
        {
            get
            {
                string[] oKeys = new string[] { "ID" };
                return oKeys;
            }
        }

        override protected string[] PrimaryKeyFields
        {
            get
            {
                string[] oKeys = new string[] { "ID" };
                return oKeys;
            }
        }

        #endregion

        #region Metodos da datasource

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectAll()
        {
            string strSql;

            strSql = "select * from rel_company_paymant_type";

            DataSet ds = DataObjectRow.DataSource(strSql);
            
            return ds;
        }
        
        /// <summary>
        /// The temporary instance only serves to call SelectInternal, which fills the new list;
        /// lngID binds to the single '?'.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<RelCompanyPaymantType> SelectByID(Int64 lngID)
        {
            string strSql;

            strSql = "select * from rel_company_paymant_type where id=?";

            RelCompanyPaymantType oTmp = new RelCompanyPaymantType();
            return (List<RelCompanyPaymantType>)oTmp.SelectInternal(new List<RelCompanyPaymantType>(), strSql, new object[] { lngID });
        }

        /// <summary>
        /// Accepts an untyped key and converts it with System.Convert.ToInt64; a null argument
        /// becomes 0 and queries id 0.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<RelCompanyPaymantType> SelectByObject(object objRelCompanyPaymantType)
        {
            string strSql;

            strSql = "select * from rel_company_paymant_type where id=?";

            RelCompanyPaymantType oTmp = new RelCompanyPaymantType();
            return (List<RelCompanyPaymantType>)oTmp.SelectInternal(new List<RelCompanyPaymantType>(), strSql, new object[] { Convert.ToInt64(objRelCompanyPaymantType)});
        }

        /// <summary>
        /// Both joins are inner, so a relation row appears only when its product_id and purchase_id
        /// each match an existing row; the searched column is the product name.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static DataSet SelectByFind(string strFindExpression)
        {
            string[] oFields = new string[]{
                            "prod.name"
                            };

            string strSql;
            strSql = @"select prod.name as product_name, rpp.* from rel_company_paymant_type rpp inner join product prod on(prod.id = rpp.product_id) inner join purchase purc on(purc.id = rpp.purchase_id) where " + SQLFormat.SuperLike(oFields, strFindExpression);
            strSql += " order by prod.name ";

            return Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow.DataSource(strSql);
        }

        /// <summary>
        /// Joins each relation to its paymant_type row to add description, url_logo and
        /// string_config, and aliases company_id and paymant_type_id to the property names
        /// CompanyID and PaymantTypeID. Only relations whose payment type exists are returned,
        /// ordered by id, and lngCompanyID binds to the single '?'.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static DataSet SelectByCompanyID(Int64 lngCompanyID)
        {
            const string strSql = @"select r.id,p.description as paymant_type_description,
                              p.url_logo , p.string_config,
                              r.company_id as CompanyID,r.paymant_type_id as PaymantTypeID
                              from rel_company_paymant_type r inner join paymant_type p on ( p.id=r.paymant_type_id )
                              where company_id=?  
                              order by id ";
            return DataObjectRow.DataSource(strSql, lngCompanyID);
        }
        #endregion

        #region Metodos de atualizacao do objeto

        /// <summary>
        /// Each wrapper only forwards to the inherited instance method and returns nothing.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update)]
        public static void Update(RelCompanyPaymantType objRelCompanyPaymantType)
        {
            objRelCompanyPaymantType.Update();
        }

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static void Insert(RelCompanyPaymantType objRelCompanyPaymantType)
        {

            objRelCompanyPaymantType.Insert();
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(RelCompanyPaymantType objRelCompanyPaymantType)
        {
            objRelCompanyPaymantType.Delete();
        }
        #endregion

    }
}
