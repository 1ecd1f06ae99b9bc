/*
 * Computes how many pages a row count fills at a given page size, rounding any partial page up.
 */
namespace Caldazo.Psicotropicos.Lib.DataObjects
{
	/// <summary>
	/// Summary description for DataObjectUtils.
	/// </summary>
	public class DataObjectUtils
	{
		public static long CalculatePagesCount(long rowsCount, long rowsPerPageCount)
		{
			// security
			if(rowsCount == 0)
			{
				return 0;
			}

			// For example, 25 rows at 10 per page gives 2 full pages with remainder 5, so 3 pages
			// are returned.
			long paginas = rowsCount / rowsPerPageCount;
			long remaining = rowsCount % rowsPerPageCount;
			
			// add remaining
			if(remaining > 0)
			{
				paginas++;	
			}
			
			
			return paginas;
		}

	}
}
