/*
 * Maps rows of the REL_DRUGSTORE_EMPLOYEE table onto objects. Each row pairs a drugstore company
 * id with an employee id, and the properties read and write these columns through the base class
 * indexer. The static methods wrap the inherited select, insert, update and delete calls so
 * data-source controls can bind to them. HaveRelation answers whether a given pairing exists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject()]
    public class RelDrugstoreEmployee : PsicoDataObject
    {

        public RelDrugstoreEmployee()
            : base("REL_DRUGSTORE_EMPLOYEE")
        {
        }

        /// <summary>
        /// Loads the row with this ID into the new instance by binding id to the single ?
        /// placeholder.
        /// </summary>
        public RelDrugstoreEmployee(long id)
            : base("REL_DRUGSTORE_EMPLOYEE")
        {
            string strSQL = @"SELECT * FROM REL_DRUGSTORE_EMPLOYEE WHERE ID = ?";

            base.SelectInternal(strSQL, id);
        }

        public long Id
        {
            // Convert.ToInt64 turns a null value into 0 but throws InvalidCastException on DBNull.
            get { return Convert.ToInt64(this["ID"]); }
            set { this["ID"] = value; }
        }

        public long DrugstoreCompanyId
        {
            get { return Convert.ToInt64(this["DRUGSTORE_COMPANY_ID"]); }
            set { this["DRUGSTORE_COMPANY_ID"] = value; }
        }

        public long EmployeeId
        {
            get { return Convert.ToInt64(this["EMPLOYEE_ID"]); }
            set { this["EMPLOYEE_ID"] = value; }
        }

        /// <summary>
        /// Runs the list overload of SelectInternal on a throwaway instance, with drugstoreId and
        /// employeeId bound to the placeholders in that order. Any match count above zero gives
        /// true, duplicates included.
        /// </summary>
        public static bool HaveRelation(long drugstoreId, long employeeId)
        {
            RelDrugstoreEmployee objEmployee = new RelDrugstoreEmployee();
            List<RelDrugstoreEmployee> lstEmployee = new List<RelDrugstoreEmployee>();
            string strSQL = @"SELECT * FROM REL_DRUGSTORE_EMPLOYEE WHERE ((DRUGSTORE_COMPANY_ID = ?) AND (EMPLOYEE_ID = ?))";

            List<RelDrugstoreEmployee> resultList = objEmployee.SelectInternal(lstEmployee, strSQL, drugstoreId, employeeId) as List<RelDrugstoreEmployee>;

            return (resultList.Count > 0);
        }

        /// <summary>
        /// The DataObjectMethod attributes mark these static methods as the select, insert, update
        /// and delete entry points for data-source controls that bind to this type.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<RelDrugstoreEmployee> SelectAll()
        {
            return new RelDrugstoreEmployee().SelectInternal(new List<RelDrugstoreEmployee>(), @"select * from REL_DRUGSTORE_EMPLOYEE") as List<RelDrugstoreEmployee>;
        }

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static RelDrugstoreEmployee Insert(RelDrugstoreEmployee r)
        {
            return r.Insert() as RelDrugstoreEmployee;
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static RelDrugstoreEmployee Update(RelDrugstoreEmployee r)
        {
            return r.Update() as RelDrugstoreEmployee;
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(RelDrugstoreEmployee r)
        {
            r.Delete();
        }


        public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
        {
            return new RelDrugstoreEmployee();
        }
        protected override string[] ReadOnlyFields
        {
            get { return new string[] { "id" }; }
        }

        /// <summary>
        /// ID is the only primary key and is also read-only, so it is listed in both arrays.
        /// </summary>
        protected override string[] PrimaryKeyFields
        {
            get { return new string[] { "id" }; }
        }
    }
}
