/*
 * Maps rows of the category table to Category objects through the DataObject base, exposing the ID
 * and name columns as typed properties. The static methods, marked for data-source binding, either
 * return a DataSet built straight from SQL (all rows, or a name search) or a typed list filled by
 * the base SelectInternal. The update, insert and delete methods pass straight to the object's own
 * base-class operations.
 */
namespace SoftwareERP.Lib.DataObjects
{
	using System.ComponentModel;
	using System;
	using System.Collections.Generic;
    using System.Data;
	

	using Bridevan.Biblioteca.DatabaseLib.DataObject;

	using SoftwareERPLib.Util;
	using Convert = System.Convert;
	

	[DataObject]
	public class Category : DataObject 
	{

        public Category()
            : base("CATEGORY") { }

		#region "Propriedades"
		public long ID 
		{
			get { return Convert.ToInt64(this["ID"]); }
			set { this["ID"]=value;  }
		}

		public string Name 
		{
			get { return this["name"].ToString();  }
			set { this["name"]=value; }
		}
		#endregion
		#region "Métodos"
		public override DataObject CreateNew()  
		{
			return (DataObject) new Category();
		}

		protected override string[] ReadOnlyFields 
		{
			get {
				return new string[]{"ID"};
			}
		}

		protected override string[] PrimaryKeyFields 
		{
			get {
				return new string[]{"ID"};
			}
		}

		# region selects

		[DataObjectMethodAttribute(DataObjectMethodType.Select)]
		public static DataSet SelectAll()
		{
            DataSet result = DataObjectRow.DataSource("select * from category");
			return result;
		}

		[DataObjectMethodAttribute(DataObjectMethodType.Select)]
		public static List<Category> SelectByID(long lngID)
		{
			string sql = "select * from category where id=?";
			Category obj = new Category();
			// SelectInternal fills the new list with the matching rows, and the result is cast
			// back with as, which yields null rather than throwing if the returned object is not a
			// List<Category>.
			return obj.SelectInternal(new List<Category>() ,sql, new object[]{lngID}) as List<Category>;
		}

		[DataObjectMethodAttribute(DataObjectMethodType.Select)]
		public static List<Category> SelectByObject(object objCategory)
		{
            string sql = "select * from category where id=?";
			Category obj = new Category();
            // The key arrives as an untyped object and is converted to long, so a string or boxed
            // number both work; a value that cannot be converted makes Convert.ToInt64 throw.
            return obj.SelectInternal(new List<Category>(), sql, new object[] { Convert.ToInt64(objCategory) }) as List<Category>;
		}

        /// <summary>
        /// Busca por Category
        /// </summary>
        /// <param name="strFindExpression"></param>
        /// <returns></returns>
        [DataObjectMethodAttribute(DataObjectMethodType.Select)]
        public static DataSet SelectByFind(string strFindExpression)
        {
            string[] strNames = { "c.name" };
            // Only the name and id columns are returned; the search condition comes from
            // SQLFormat.SuperLike applied to the name column and the caller's expression, and rows
            // are sorted by name.
            string sql = "select c.name,c.id from category c where " + SQLFormat.SuperLike(strNames,strFindExpression);

            {
                sql += " order by name ";
            }
            return DataObjectRow.DataSource(sql);
        }

#endregion
		# region update, insert e delete
		
		[DataObjectMethodAttribute(DataObjectMethodType.Update)]
		public static void Update(Category objCategory)
		{
			objCategory.Update();
		}

		[DataObjectMethodAttribute(DataObjectMethodType.Insert)]
		public static void Insert(Category objCategory)
		{
			objCategory.Insert();
		}

		[DataObjectMethodAttribute(DataObjectMethodType.Delete)]
		public static void Delete(Category objCategory)
		{
			objCategory.Delete();
		}
		#endregion

		#endregion
	}
}
