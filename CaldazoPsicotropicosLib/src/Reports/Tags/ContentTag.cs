/*
 * Renders a report tag as its content text, returning TagInfo.Content unchanged.
 */
namespace Caldazo.Psicotropicos.Lib.Reports.Tags
{
    public class ContentTag : ReportTag
    {
        #region methods
        public override string RenderText(TagInfo tagInfo)
        {
            return tagInfo.Content;
        }
        #endregion
    }
}
