using System.Web;

namespace Caldazo.Psicotropicos.Lib.Reports.Tags
{
	/// <summary>
	/// Summary description for ReportTagAttributeException.
	/// </summary>
	public class ReportTagAttributeException : ReportTagException
	{
		/// <summary>
		/// Derives from ReportTagException, so handlers catching that type also catch this one.
		/// </summary>
		public ReportTagAttributeException(string message) : base(message)
		{
		}
	}
}
