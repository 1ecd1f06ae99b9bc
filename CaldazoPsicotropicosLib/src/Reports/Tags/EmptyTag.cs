using System.Web;

namespace Caldazo.Psicotropicos.Lib.Reports.Tags
{
	/// <summary>
	/// Summary description for EmptyTag.
	/// </summary>
	public class EmptyTag : ReportTag
	{
		public override string RenderText(TagInfo tagInfo)
		{
			// Always renders nothing, whatever attributes the tag carries.
			return string.Empty;
		}
	}
}
