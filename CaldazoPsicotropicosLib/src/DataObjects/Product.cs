/*
 * Maps PRODUCT rows to typed properties through the base-class indexer and adds static queries on
 * the table. Products are split by PRODUCT_TYPE into medicines (0) and controlled chemistry
 * products (1). Each grid query has a page-count partner: SelectToGridView goes with
 * GetPagesCount, and SelectToGridViewStore goes with GetPagesCountStore. Each pair uses the same
 * search fields, joins and type filter, so the page count matches the rows the grid can page
 * through. Paging is done by inserting SQLFormat.Limit and SQLFormat.OffSet right after SELECT.
 * Inserts, updates and deletes go through the base DataObject, with id as the only key and
 * read-only field.
 */
#pragma warning disable 1591
using System;
using System.Data;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Data.Common;
using Caldazo.Psicotropicos.Lib.DataObjects;


namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    /// <summary>
    /// Wraps up access to the PRODUCT table.
    /// </summary>
    [DataObject]
    public class Product : PsicoDataObject
    {
		//TIPOS DE PRODUTOS
		public const int PROD_MEDICINE=0;
		/// <summary>
		/// These are the two values stored in PRODUCT_TYPE. Several queries below hard-code 0 and 1
		/// in their SQL text instead of using these constants, so those literals must stay in step
		/// with them.
		/// </summary>
		public const int PROD_CHEMISTRY=1;
		

        /// <summary>
        /// Constructs a new <see cref="Product"/>.
        /// </summary>
        public Product() : base("PRODUCT")
	    {
        }

        /// <summary>
        /// Loads the row with this id into the new object through SelectInternal. The long id is
        /// formatted straight into the SQL text as digits.
        /// </summary>
        public Product(long lngID) : this()
        {
            String strSql = string.Format("SELECT * FROM product WHERE id={0}", lngID);
            this.SelectInternal(strSql);
        }

		/// <summary>
		/// Both flags compare ProductType with the constants. A row whose PRODUCT_TYPE is neither 0
		/// nor 1 gives false for both.
		/// </summary>
		public bool IsMedicine{get {return this.ProductType==Product.PROD_MEDICINE;}}
		public bool IsChemistry{get {return this.ProductType==Product.PROD_CHEMISTRY;}}
		
      	/// <summary>
        /// Gets/sets the value of the ID field.<br>
        /// <i>DataType:</i> Int64<br>
        /// <i>DB Type:</i> Int64<br>
        /// </summary>
        public Int64 Id
        {
		    // If the column holds DBNull, Convert.ToInt64 throws InvalidCastException rather than
		    // returning 0. The same holds for ProductType and ManufactureID.
		    get { return Convert.ToInt64(this["ID"]); }
            set { this["ID"] = value; }
        }
      	/// <summary>
        /// Gets/sets the value of the NAME field.<br>
        /// <i>DataType:</i> String<br>
        /// <i>DB Type:</i> String<br>
        /// </summary>
        public String Name
        {
		    // Convert.ToString turns DBNull into an empty string, so a NULL column reads back as
		    // "" here, as it does for RegisterMS and CodeDCB.
		    get { return Convert.ToString(this["NAME"]); }
            set { this["NAME"] = value; }
        }
      	/// <summary>
        /// Gets/sets the value of the REGISTER_MS field.<br>
        /// <i>DataType:</i> String<br>
        /// <i>DB Type:</i> String<br>
        /// </summary>
        public String RegisterMS
        {
		    get { return Convert.ToString(this["REGISTER_MS"]); }
            set { this["REGISTER_MS"] = value; }
        }
      	/// <summary>
        /// Gets/sets the value of the CODE_DCB field.<br>
        /// <i>DataType:</i> String<br>
        /// <i>DB Type:</i> String<br>
        /// </summary>
        public String CodeDCB
        {
		    get { return Convert.ToString(this["CODE_DCB"]); }
            set { this["CODE_DCB"] = value; }
        }
      	/// <summary>
        /// Gets/sets the value of the LIST field.<br>
        /// <i>DataType:</i> Int32<br>
        /// <i>DB Type:</i> Int32<br>
        /// </summary>
        public Int32 List
        {
               get { 
               
					  // The getter reads both NULL and any value of zero or less as 0. For
					  // example, a stored -2 reads back as 0 and a stored 5 reads back as 5. The
					  // setter stores the value as given.
					  if(this["LIST"] == DBNull.Value)
					  {
							return 0;
					  }
					  else
					  {
						   Int32 list= Convert.ToInt32(this["LIST"]);
						   if(list<=0)
						   {
						   return 0;
						   }
						   else
						   {
							 return list;
						   }

					  }
               
		    	}
		    	
            set { this["LIST"] = value; }
        }
      	/// <summary>
        /// Gets/sets the value of the PRODUCT_TYPE field.<br>
        /// <i>DataType:</i> Int64<br>
        /// <i>DB Type:</i> Int64<br>
        /// </summary>
        public Int64 ProductType
        {
		    get { return Convert.ToInt64(this["PRODUCT_TYPE"]); }
            set { this["PRODUCT_TYPE"] = value; }
        }
      	/// <summary>
        /// Gets/sets the value of the MANUFACTURE_ID field.<br>
        /// <i>DataType:</i> Int64<br>
        /// <i>DB Type:</i> Int64<br>
        /// </summary>
        public Int64 ManufactureID
        {
		    get { return Convert.ToInt64(this["MANUFACTURE_ID"]); }
            set { this["MANUFACTURE_ID"] = value; }
        }

	
		
		public static Product SelectByRegisterMs(string regMs)
		{
		    // Only medicines (product_type 0) are searched, and regMs is bound to the ?
		    // placeholder. The method returns the first matching row, or null when nothing
		    // matches.
		    List<Product> results = (List<Product>)new Product().SelectInternal(new List<Product>(), @"select * from product where ((product_type = 0) and (register_ms = ?))", new object[] { regMs });
			if(results.Count>0)
				return results[0] as Product;
			else
				return null;
		}
		
        /// <summary>
        /// Counts the products that SelectToGridView would list for the same find text and type,
        /// then converts the count to pages with DataObjectUtils.CalculatePagesCount.
        /// strProductType must parse as an integer: a non-numeric string makes Convert.ToInt64
        /// throw FormatException, and a null string converts to 0, which selects medicines.
        /// </summary>
        public static int GetPagesCount(int rowsPerPage,string find,string strProductType)
        {
        	Product p                             = new Product();
        	StringBuilder query                   = new StringBuilder();
        	// This field list and the LEFT JOIN must match SelectToGridView, or the page count
        	// will disagree with the rows the grid shows.
        	string[] fields                       = { "p.Name","m.name","p.register_ms", "p.code_dcb" };        
        	
        	//WITHOUT LIMIT
        	query.Append(" SELECT ");
        	query.Append(" count(p.id)");
        	query.Append(" FROM ");
        	query.Append(" product p");
			// The LEFT JOIN keeps products that have no manufacture row, so they are still counted
			// when the search text matches one of the product columns.
			query.Append("         LEFT JOIN manufacture m ON (p.manufacture_id = m.id ) ");
        	query.Append(" WHERE ").Append(SQLFormat.SuperLike(fields,find,SQLFormat.EnumSQLLogic.LIKE,SQLFormat.EnumSQLLogic.OR));
        	query.Append(" AND p.product_type = "+Convert.ToInt64(strProductType));
        	String strQuery                       = query.ToString();
            int rowsCount                         = Convert.ToInt32(p.InternalExecuteScalar(strQuery));
            uint pagesCount                       = (uint)DataObjectUtils.CalculatePagesCount(rowsCount,rowsPerPage);          
          		 	
        	
        	return (int)pagesCount;
        }
        
        /// <summary>
        /// Counterpart of SelectToGridViewStore. It applies the same joins and filter so its page
        /// count matches that grid.
        /// </summary>
        public static int GetPagesCountStore(int rowsPerPage,string find,string strProductType)
        {
        	Product p                             = new Product();
        	StringBuilder query                   = new StringBuilder();
        	string[] fields                       = { "p.Name","m.name","p.register_ms", "p.code_dcb" };        
        	
        	//WITHOUT LIMIT
        	query.Append(" SELECT ");
        	query.Append(" count(DISTINCT p.id)");
        	query.Append(" FROM ");
        	query.Append(" product p");
			query.Append("         LEFT JOIN manufacture m ON (p.manufacture_id = m.id ) ");
			// The inner join drops products with no manufacture_group row and yields one row per
			// group, so each product is counted once with DISTINCT.
			query.Append("         INNER JOIN manufacture_group mg ON (p.id=mg.product_id ) ");
        	query.Append(" WHERE ").Append(SQLFormat.SuperLike(fields,find,SQLFormat.EnumSQLLogic.LIKE,SQLFormat.EnumSQLLogic.OR));
        	query.Append(" AND p.product_type = "+Convert.ToInt64(strProductType));
        	String strQuery                       = query.ToString();
            int rowsCount                         = Convert.ToInt32(p.InternalExecuteScalar(strQuery));
            uint pagesCount                       = (uint)DataObjectUtils.CalculatePagesCount(rowsCount,rowsPerPage);          
          		 	
        	
        	return (int)pagesCount;
        }
        

        //SELECT NOS PRODUTOS POR ID
        public static DataRow SelectToGridViewById(long id)
        {
        	// Returns the same columns as a SelectToGridView row, but for a single product id and
        	// with no paging or search filter.
        	StringBuilder strSql = new StringBuilder();
        	
       		strSql.Append(" SELECT ");
        	strSql.Append(" p.id as id,");
        	strSql.Append(" p.name as product_name,");
			strSql.Append(" p.name || ' - ' || m.name as product_manufacture,");
			strSql.Append(" p.register_ms,");
			strSql.Append(" p.code_dcb,");
			strSql.Append(" p.product_type,");
			strSql.Append(" m.name as manufacture_name");
        	strSql.Append(" FROM ");
        	strSql.Append(" product p");
			strSql.Append("         LEFT JOIN manufacture m ON (p.manufacture_id=m.id ) ");
			// The id is a long, so it is appended to the SQL text as plain digits.
			strSql.Append(" WHERE p.id = ").Append(id);
			strSql.Append(" ORDER BY p.name");
        	
        	DataSet ds =  DataObjectRow.DataSource(strSql.ToString());
        	// Returns the first row, or null when no product has this id.
        	if(ds.Tables[0].Rows.Count>0)
        		return ds.Tables[0].Rows[0];
        	else
        		return null;
        }
        
        
		//SELECT NOS PRODUTOS
		[DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(int offset, int length,string strFind,string strProductType)
        {   
        	// The result columns are renamed (product_name, product_manufacture,
        	// manufacture_name), so callers read those aliases, not the raw column names. The
        	// product_manufacture column joins the product and manufacturer names with " - "
        	// between them.
        	StringBuilder strSql                = new StringBuilder();   
        	string[] fields                     = { "p.Name","m.name","p.register_ms", "p.code_dcb" };        
        	
       		strSql.Append(" SELECT ");
			// Limit and OffSet are placed before the column list. For example, with a page length
			// of 10, an offset of 20 asks for the third page.
			strSql.Append(SQLFormat.Limit(length));
			strSql.Append(SQLFormat.OffSet(offset));
        	strSql.Append(" p.id as id,");
        	strSql.Append(" p.name as product_name,");
			strSql.Append(" p.name || ' - ' || m.name as product_manufacture,");
			strSql.Append(" p.register_ms,");
			strSql.Append(" p.code_dcb,");
			strSql.Append(" p.product_type,");
			strSql.Append(" m.name as manufacture_name");
        	strSql.Append(" FROM ");
        	strSql.Append(" product p");
			strSql.Append("         LEFT JOIN manufacture m ON (p.manufacture_id=m.id ) ");
        	strSql.Append(" WHERE ").Append(SQLFormat.SuperLike(fields,strFind,SQLFormat.EnumSQLLogic.LIKE,SQLFormat.EnumSQLLogic.OR));
        	// The type filter is added after the search condition. A non-numeric type string
        	// throws FormatException here before any SQL runs.
        	strSql.Append(" AND p.product_type = "+Convert.ToInt64(strProductType));
			strSql.Append(" ORDER BY p.name");
        	
        	return  DataObjectRow.DataSource(strSql.ToString());           
        }    
        
        /// <summary>
        /// Lists only products that have at least one manufacture_group row, with one row per
        /// product. prod_length is summed over all of that product's groups.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridViewStore(int offset, int length,string strFind,string strProductType)
        {   
        	StringBuilder strSql                = new StringBuilder();   
        	string[] fields                     = { "p.Name","m.name","p.register_ms", "p.code_dcb" };        
        	
       		strSql.Append(" SELECT ");
			strSql.Append(SQLFormat.Limit(length));
			strSql.Append(SQLFormat.OffSet(offset));
        	strSql.Append(" p.id as id,");
        	strSql.Append(" p.name as product_name,");
			strSql.Append(" p.register_ms,");
			strSql.Append(" p.code_dcb,");
			strSql.Append(" p.product_type,");
			strSql.Append(" m.name as manufacture_name,");
			// This is the only aggregate column. All other selected columns appear in the GROUP BY
			// below.
			strSql.Append(" SUM(mg.prod_length) as prod_length ");
        	strSql.Append(" FROM ");
        	strSql.Append(" product p");
			strSql.Append("         LEFT JOIN manufacture m ON (p.manufacture_id=m.id ) ");
			strSql.Append("         INNER JOIN manufacture_group mg ON (p.id=mg.product_id ) ");
        	strSql.Append(" WHERE ").Append(SQLFormat.SuperLike(fields,strFind,SQLFormat.EnumSQLLogic.LIKE,SQLFormat.EnumSQLLogic.OR));
        	strSql.Append(" AND p.product_type = "+Convert.ToInt64(strProductType));
			// Every non-aggregated column in the SELECT list must appear here. Adding a column to
			// the select means adding it to this list too.
			strSql.Append(" GROUP BY p.id, p.name, p.register_ms, p.product_type, m.name, p.code_dcb");
			strSql.Append(" ORDER BY p.name");
        	
        	return  DataObjectRow.DataSource(strSql.ToString());           
        }    
        
        //RETORNA UMA LINHA
        public static DataRow SelectRow(DataRow objOldDataRow)
        {   
            
        	// Reads the product again from the database using objOldDataRow["id"] and returns a
        	// row shaped like a SelectToGridView row. If the id no longer exists, Rows[0] throws
        	// IndexOutOfRangeException instead of returning null.
        	StringBuilder strSql = new StringBuilder();
        	
       		strSql.Append(" SELECT ");
        	strSql.Append(" p.id as id,");
        	strSql.Append(" p.name as product_name,");
			strSql.Append(" p.name || ' - ' || m.name as product_manufacture,");
			strSql.Append(" p.register_ms,");
			strSql.Append(" p.code_dcb,");
			strSql.Append(" p.product_type,");
			strSql.Append(" m.name as manufacture_name");
        	strSql.Append(" FROM ");
        	strSql.Append(" product p");
			strSql.Append("         LEFT JOIN manufacture m ON (p.manufacture_id=m.id ) ");
			strSql.Append(" WHERE p.id=").Append(objOldDataRow["id"].ToString());
			
			DataSet objDataSet = DataObjectRow.DataSource(strSql.ToString());
			return objDataSet.Tables[0].Rows[0];       
        }
        
		//RETORNA QUANTIDADE DE PRODUTOS NA TABELA (NAO LIMITOU)
		public static int GetCount ()
	    {
	        // Counts every product of both types, with no filter.
	        object objResult = new Product().InternalExecuteScalar("SELECT COUNT(ID) FROM PRODUCT");
	        return Convert.ToInt32(objResult);
	    }
		
		//RETORNA QUANTIDADE DE PRODUTOS QUIMICOS CONTROLADOS
		public static int GetChemistryCount ()
	    {
	        // The constant is joined into the SQL text, so the query ends in product_type=1.
	        // GetMedicineCount does the same with 0.
	        object objResult = new Product().InternalExecuteScalar("SELECT COUNT(ID) FROM PRODUCT WHERE product_type="+PROD_CHEMISTRY);
	        return Convert.ToInt32(objResult);
	    }
	
		//RETORNA QUANTIDADE DE MEDICAMENTOS CONTROLADOS
		public static int GetMedicineCount ()
	    {
	        object objResult = new Product().InternalExecuteScalar("SELECT COUNT(ID) FROM PRODUCT WHERE product_type="+PROD_MEDICINE);
	        return Convert.ToInt32(objResult);
	    }

        //RETORNA QUANTIDADE DE PRODUTOS NA TABELA (USANDO WHERE E NAO LIMITOU)
        public static int GetCount(string strField,string strFindExpression)
        {
        	// Counts the products matching one field and search expression, using the SuperLike
        	// overload that takes a single field name.
        	StringBuilder query = new StringBuilder();
        	query.Append("SELECT COUNT(ID) FROM PRODUCT WHERE ");
        	query.Append(SQLFormat.SuperLike(strField,strFindExpression,SQLFormat.EnumSQLLogic.OR));
            object objResult = new Product().InternalExecuteScalar(query.ToString());
            return Convert.ToInt32(objResult);
        }


        //RETORNA OS PRODUTOS NA TABELA LIMITANDO-OS NA QUANTIDADE DE ITENS
        public static List<Product> SelectLimited(int offset, int limit)
        {
        	// Returns one page of typed Product objects. The query has no ORDER BY, so it does not
        	// fix which rows fall on a given page.
        	StringBuilder query = new StringBuilder();
        	query.Append("SELECT ");
        	query.Append(SQLFormat.Limit(limit));
        	query.Append(SQLFormat.OffSet(offset));
        	query.Append("* FROM PRODUCT");
        	

			return new Product().SelectInternal( new List<Product>(),query.ToString()) as List<Product>;
        }
        
        //RETORNA OS PRODUTOS NA TABELA FILTRANDO POR CAMPO E EXPRESSAO, LIMITANDO-OS NA QUANTIDADE DE ITENS
        public static List<Product> SelectWhere(string strField,string strFindExpression, int offset, int limit)
        {
        	StringBuilder query = new StringBuilder();
        	query.Append("SELECT ");
        	query.Append(" ").Append(SQLFormat.Limit(limit));
        	query.Append(SQLFormat.OffSet(offset));
        	// The SuperLike condition is the whole WHERE clause, so the filter covers both product
        	// types.
        	query.Append("* FROM PRODUCT WHERE ");
        	query.Append(SQLFormat.SuperLike(strField,strFindExpression,SQLFormat.EnumSQLLogic.OR));
        	

			return new Product().SelectInternal( new List<Product>(),query.ToString()) as List<Product>;
        }
        
        
		//RETORNA OS PRODUTOS QUIMICOS NA TABELA FILTRANDO POR CAMPO E EXPRESSAO, LIMITANDO-OS NA QUANTIDADE DE ITENS
        public static List<Product> SelectChemistryWhere(string strField,string strFindExpression, int offset, int limit)
        {
        	StringBuilder query = new StringBuilder();
        	query.Append("SELECT ");
        	query.Append(" ").Append(SQLFormat.Limit(limit));
        	query.Append(SQLFormat.OffSet(offset));
        	// The chemistry type test comes first and is joined to the SuperLike condition with
        	// "and".
        	query.Append("* FROM PRODUCT WHERE product_type="+PROD_CHEMISTRY +" and ");
        	query.Append(SQLFormat.SuperLike(strField,strFindExpression,SQLFormat.EnumSQLLogic.OR));
        	

			return new Product().SelectInternal( new List<Product>(),query.ToString()) as List<Product>;
        }


		//RETORNA OS P NA TABELA (SEM OFFSET E LIMIT DO SELECT LIMITADO)
		[DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Product> SelectAll ()
	    {
	        // Returns every product of both types as typed objects, with no paging.
	        return new Product().SelectInternal( new List<Product>(),"select * from PRODUCT") as List<Product>;
	    }

		//SELECIONA UM PRODUTO
		[DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Product> SelectAll (long lngID)
	    {
	        // This overload returns a list holding zero or one Product, for the given id.
	        return new Product().SelectInternal( new List<Product>(),"select * from PRODUCT where id=" + lngID) as List<Product>;
	    }
	    
	    //INSERT
	    [DataObjectMethod(DataObjectMethodType.Insert)]
		public static Product Insert (Product p) 
		{
		    // Calls the base Insert and casts the result back to Product. Update and Delete below
		    // follow the same pattern.
		    return (Product)p.Insert();
		}
	    
	    //UPDATE
	    [DataObjectMethod(DataObjectMethodType.Update)]
		public static Product Update (Product p) 
		{
		    return (Product)p.Update();
		}
	    
	    //DELETE
	    [DataObjectMethod(DataObjectMethodType.Delete)]
		public static void Delete (Product p) 
		{
		    p.Delete();
		}
	    
		

	    /// <summary>
	    /// Gives base-class code a new, empty Product whenever it asks for a fresh instance of this
	    /// type.
	    /// </summary>
	    public override DataObject CreateNew()
		{
		    return new Product();
		}

	    /// <summary>
	    /// id is the only read-only field and, in PrimaryKeyFields below, also the only primary-key
	    /// field. Each call builds a new array.
	    /// </summary>
	    protected override string[] ReadOnlyFields
		{
		    get 
			{
				return new string[] {"id"};
		    }
		}
		
		
		protected override string[] PrimaryKeyFields
	    {
	        get
	        {
	            return new string[] {"id"};
	        }
	    }
	    
	    
	    
	    //SELECT DO PRODUTO QUIMICO
		public static DataObjectRow Select(long lngProductId)
		{
        
        	//montar a string sql
        	StringBuilder strSql = new StringBuilder();
        	
       		// Joins product to itself: the product_chemistry alias is the chemistry product that
       		// shares p's code_dcb. It supplies the list and chemistry_name columns, which are NULL
       		// when no such product exists.
       		strSql.Append(" SELECT ");
        	strSql.Append(" p.name as product_name,");
			strSql.Append(" p.register_ms,");
			strSql.Append(" p.code_dcb,");
			strSql.Append(" product_chemistry.list,");
			strSql.Append(" product_chemistry.name as chemistry_name,");
			strSql.Append(" p.product_type,");
			strSql.Append(" m.name as manufacture_name");
        	strSql.Append(" FROM ");
        	strSql.Append(" product p");
			strSql.Append("         LEFT JOIN manufacture m ON (p.manufacture_id=m.id ) ");
			// The type test sits inside the ON clause, so p is still returned when no chemistry
			// product matches. If several chemistry products share the code, the join yields
			// several rows.
			strSql.Append("         LEFT JOIN product product_chemistry ON (p.code_dcb=product_chemistry.code_dcb and  product_chemistry.product_type="+PROD_CHEMISTRY+") ");
			strSql.Append(" WHERE p.id = ").Append(lngProductId);

			DataObjectRow dataRow=null;
			try
			{
        		 dataRow = DataObjectRow.SelectSingle(strSql.ToString());
			}
			catch(Exception ex)
			{
				throw ex;
			}
        	   
        	return dataRow;
        }
       
        /// <summary>
        /// Gets a list of all of the PRODUCT objects in the database that are only medicines.
        /// </summary>
        /// <returns>Returns the list of all of the PRODUCT objects in the database that are only medicines.</returns>
        public static DataSet SelectAllMedicine()
        {
            // The INNER JOIN leaves out any medicine whose manufacture_id has no matching
            // manufacture row. The literal 0 stands for PROD_MEDICINE.
            return DataObjectRow.DataSource("select p.*,m.name as manufacture_name from PRODUCT p INNER JOIN manufacture m on ( p.manufacture_id=m.id ) where p.product_type=0");
        }
        
        /// <summary>
        /// Same query as SelectAllMedicine(), with Limit and OffSet inserted after select for
        /// paging. There is no ORDER BY.
        /// </summary>
        public static DataSet SelectAllMedicine(long lngOffSet,long lngLimit)
        {
        	StringBuilder strSql = new StringBuilder();
        	strSql.Append("select ");
        	strSql.Append(SQLFormat.Limit(lngLimit));
        	strSql.Append(SQLFormat.OffSet(lngOffSet));
            strSql.Append(" p.*,m.name as manufacture_name from PRODUCT p INNER JOIN manufacture m on ( p.manufacture_id=m.id ) where p.product_type=0");


            return DataObjectRow.DataSource(strSql.ToString());
        }
		
		/// <summary>
		/// Paged chemistry list. The literal 1 stands for PROD_CHEMISTRY, and, as with medicines,
		/// the INNER JOIN drops products without a matching manufacturer.
		/// </summary>
		public static DataSet SelectAllChemistry(long lngOffSet,long lngLimit)
        {
        	StringBuilder strSql = new StringBuilder();
        	strSql.Append("select ");
        	strSql.Append(SQLFormat.Limit(lngLimit));
        	strSql.Append(SQLFormat.OffSet(lngOffSet));
        	strSql.Append(" p.*,m.name as manufacture_name from PRODUCT p INNER JOIN manufacture m on ( p.manufacture_id=m.id ) where p.product_type=1");

            return DataObjectRow.DataSource(strSql.ToString());
        }
        
        
        
        /// <summary>
        /// Gets a list of all of the PRODUCT objects in the database that are only chemistry products.
        /// </summary>
        /// <returns>Returns the list of all of the PRODUCT objects in the database that are only chemistry products.</returns>
        public static DataSet SelectAllChemistry()
        {
            // Unpaged chemistry list, built with the same INNER JOIN as SelectAllMedicine().
            return DataObjectRow.DataSource("select p.*,m.name as manufacture_name from PRODUCT p INNER JOIN manufacture m on ( p.manufacture_id=m.id ) where p.product_type=1");
        }

		//SELECIONA O PRODUTO PELO CODIGO DCB
		public static Product SelectByCodeDCB (string strCodeDCB)
	    {	        
	        // Only chemistry products (type 1) are searched, and the code is bound to the ?
	        // placeholder. The method returns the first match, or null when nothing matches.
	        List<Product> results = (List<Product>)new Product().SelectInternal(new List<Product>(), @"select * from product where ((product_type = 1) and (code_dcb = ?))", new object[] { strCodeDCB });
			if(results.Count>0)
				return results[0] as Product;
			else
				return null;
	    }
	    
        //Retorna o nome completo do produto com nome comercial.
		public static string GetProductFullName(long lngProductID)
		{
			// Reads FULL_NAME from the vw_prod_medicine_manufacture view for one product id. When
			// no row is found, the result is null and the method returns an empty string. A NULL
			// FULL_NAME also comes back as an empty string, because DBNull's ToString returns one.
			string commandText=@"SELECT FULL_NAME FROM vw_prod_medicine_manufacture WHERE product_id=?";
			object obj=DataObjectRow.ExecuteScalar(commandText,lngProductID);
			if(obj!=null)
			   return obj.ToString();
		    else
			   return string.Empty;
		}
		
		public static List<Product> SelectMedicineList()
		{
		   // An empty order string means the query is built with no ORDER BY.
		   return SelectMedicineList("");
		}

		public static List<Product> SelectMedicineList(string strOrderBy)
		{
        	// Any non-empty order string must pass CheckOrderBy before it is appended. A null
        	// string also takes this branch, and Regex.IsMatch then throws ArgumentNullException.
        	if(strOrderBy!=string.Empty)
			   return new Product().SelectInternal( new List<Product>(),"select * from PRODUCT WHERE product_type="+PROD_MEDICINE+" order by " + CheckOrderBy(strOrderBy)) as List<Product>;
			else
			   return new Product().SelectInternal( new List<Product>(),"select * from PRODUCT WHERE product_type="+PROD_MEDICINE+" ") as List<Product>;
        }
        
        /// <summary>
        /// Same as SelectMedicineList(string), but for chemistry products.
        /// </summary>
        public static List<Product> SelectChemistryList(string strOrderBy)
        {
        	if(strOrderBy!=string.Empty)
			   return new Product().SelectInternal( new List<Product>(),"select * from PRODUCT WHERE product_type="+PROD_CHEMISTRY+" order by " + CheckOrderBy(strOrderBy)) as List<Product>;
			else
			   return new Product().SelectInternal( new List<Product>(),"select * from PRODUCT WHERE product_type="+PROD_CHEMISTRY+" ") as List<Product>;
        }

        //Aceita apenas nomes de colunas separados por virgula, com ASC/DESC opcional.
        private static string CheckOrderBy(string strOrderBy)
        {
        	// A term is a name starting with a letter or underscore that may contain digits,
        	// underscores and dots, optionally followed by ASC or DESC in any case. For example,
        	// "p.name desc, id" passes, while "name(1)" is rejected with ArgumentException. A
        	// string that passes is returned unchanged.
        	string term = @"[A-Za-z_][A-Za-z0-9_.]*(\s+(ASC|DESC))?";
        	if(!Regex.IsMatch(strOrderBy, @"^\s*" + term + @"\s*(,\s*" + term + @"\s*)*$", RegexOptions.IgnoreCase))
        		throw new ArgumentException("Invalid ORDER BY expression.", "strOrderBy");
        	return strOrderBy;
        }
        
    }
}
#pragma warning restore 1591
