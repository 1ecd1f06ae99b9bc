/*
 * Renders a report tag as the report parameter named by its name attribute, read from
 * ReportTransformer.Instance, or as its default attribute when that parameter is missing; a tag
 * without a name attribute throws ReportTagAttributeException.
 */
using Caldazo.Psicotropicos.Lib;
using Caldazo.Psicotropicos.Lib.Reports;

using Caldazo.Psicotropicos.Lib.Reports.Tags;

namespace Caldazo.Psicotropicos.Lib.Reports.Tags
{
    public class InternalPropertyTag : ReportTag
    {
        public override string RenderText(TagInfo tagInfo)
        {
            string strDefault = tagInfo["default"];
            string strName = tagInfo["name"];

            if (strName == null)
            {
                throw new ReportTagAttributeException("Não foi encontrado o atributo 'name'");
            }

            string strResult = ReportTransformer.Instance.ReportParameters[strName];
            if (strResult == null)
            {
                strResult = strDefault;
            }

            return strResult;
        }
    }
}
