/*
 * Maps one row that links a manufacture group id to a supplier id onto the PsicoDataObject base,
 * which holds column values behind a string indexer. Rows are loaded through SelectInternal by id
 * or by the id pair, tested for existence with a one-row query, or listed in full. Static Insert,
 * Update and Delete wrappers hand the object to the matching instance methods. ReadOnlyFields and
 * PrimaryKeyFields name id to the base class.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Collections.Generic;

using Bridevan.Biblioteca.DatabaseLib;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    /// <summary>
    /// <p>Classe de entidade referente a tabela <i>REL_MANUFACTURE_GROUP_SUPPLIER</i>.</p>
    /// <p>Esta tabela tem a finalidade de guardar os relacionamentos Entre Lote(s) e Fabricante(s).</p>
    /// </summary>
    [DataObject]
    public class RelManufactureGroupSupplier : PsicoDataObject
    {
        #region Metodos construtores

        public RelManufactureGroupSupplier()
            : base("REL_MANUFACTURE_GROUP_SUPPLIER")
        {

        }

        /// <summary>
        /// Loads the row with this id through a parameterized query, binding the id to the single
        /// placeholder.
        /// </summary>
        public RelManufactureGroupSupplier(long lngId)
            : base("RELMANUFACTUREGROUPSUPPLIER")
        {
            string strFilter = "SELECT * FROM RELMANUFACTUREGROUPSUPPLIER WHERE ID = ?";
            base.SelectInternal(strFilter, lngId);
        }
        /// <summary>
        /// Runs the default constructor first, then loads the row matching both ids; the two values
        /// bind to the placeholders in the order given.
        /// </summary>
        public RelManufactureGroupSupplier(long lngManufactureGroupID, long lngSupplierID)
            : this()
        {
            string strFilter = "SELECT * FROM relmanufacturegroupsupplier where manufacture_group_id= ? AND supplier_id=?";
            base.SelectInternal(strFilter, lngManufactureGroupID, lngSupplierID);
        }

        #endregion

        #region Atributos

        public Int64 Id
        {
            // Convert.ToInt64 throws InvalidCastException if the column holds DBNull, so reading
            // any of these ids from a row without that value fails instead of giving zero.
            get { return Convert.ToInt64(this["ID"]); }
            set { this["ID"] = value; }
        }

        public Int64 ManufactureGroupId
        {
            get { return Convert.ToInt64(this["MANUFACTURE_GROUP_ID"]); }
            set { this["MANUFACTURE_GROUP_ID"] = value; }
        }

        public Int64 SupplierId
        {
            get { return Convert.ToInt64(this["SUPPLIER_ID"]); }
            set { this["SUPPLIER_ID"] = value; }
        }

        #endregion Atributos

        #region Metodos sobrepostos

        /// <summary>
        /// Answers whether a link between the two ids exists. The temporary instance only gives
        /// access to InternalHasRows, and SQLFormat.Limit(1) supplies the one-row limit clause for
        /// the query.
        /// </summary>
        public static bool HasRows(Int64 manGrpId, Int64 supplierId)
        {
            RelManufactureGroupSupplier objRelManufactureGroupSupplier = new RelManufactureGroupSupplier();

            string strSql = "SELECT " + SQLFormat.Limit(1) + " ID FROM RELMANUFACTUREGROUPSUPPLIER WHERE ((MANUFACTURE_GROUP_ID = ?) AND (SUPPLIER_ID = ?))";

            return objRelManufactureGroupSupplier.InternalHasRows(strSql, manGrpId, supplierId);
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<RelManufactureGroupSupplier> SelectAll()
        {
            // SelectInternal fills the empty list passed in; the as cast yields null if what it
            // returns is not a List of this type.
            return new RelManufactureGroupSupplier().SelectInternal(new List<RelManufactureGroupSupplier>(), "select * from RELMANUFACTUREGROUPSUPPLIER") as List<RelManufactureGroupSupplier>;
        }

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static RelManufactureGroupSupplier Insert(RelManufactureGroupSupplier r)
        {
            return r.Insert() as RelManufactureGroupSupplier;
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static RelManufactureGroupSupplier Update(RelManufactureGroupSupplier r)
        {
            return r.Update() as RelManufactureGroupSupplier;
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(RelManufactureGroupSupplier r)
        {
            r.Delete();
        }

        public override DataObject CreateNew()
        {
            return new RelManufactureGroupSupplier();
        }

        protected override string[] ReadOnlyFields
        {
            get
            {
                return new string[] { "id" };
            }
        }

        protected override string[] PrimaryKeyFields
        {
            get
            {
                return new string[] { "id" };
            }
        }
        #endregion Metodos sobrepostos


        #region Metodos Adicionais
        /// <summary>
        /// Builds a new link from the two ids and inserts it; Id is left unset here, and the object
        /// returned by Insert is cast back to this type.
        /// </summary>
        public static RelManufactureGroupSupplier Insert(long lngManufactureGroupId, long lngSupplierId)
        {
            RelManufactureGroupSupplier objRelManufactureGroupSupplier = new RelManufactureGroupSupplier();
            objRelManufactureGroupSupplier.ManufactureGroupId = lngManufactureGroupId;
            objRelManufactureGroupSupplier.SupplierId = lngSupplierId;
            return objRelManufactureGroupSupplier.Insert() as RelManufactureGroupSupplier;
        }
        #endregion
    }
}
