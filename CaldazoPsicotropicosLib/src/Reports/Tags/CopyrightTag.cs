/*
 * Renders a report footer as a one-cell HTML table. The table's width comes from the tag's width
 * attribute, and the cell holds a small, right-aligned generated-by notice under a top border.
 */
namespace Caldazo.Psicotropicos.Lib.Reports.Tags {
    public class CopyrightTag : ReportTag {
        public override string RenderText(TagInfo tagInfo) {

            // tagInfo["width"] is placed as-is inside the CSS width, so it needs its unit, as in
            // 100% or 600px.
            string rt = string.Format("<table border='0\\' cellspacing='0' style='width: {0}'>\r\n"
                      +"                      <tr>           \r\n"
                      +"                        <td align='center'> \r\n"
                      +"                          <div align='right' style='border-top: 1px solid #333333; border-right: #333333; border-bottom: #333333; border-left: #333333;\twidth: 100%;'><font size='-2'> Gerado pelo software \r\n"
                      +"                            Caldazo Psicotrópicos SNGPC - http://sngpc.example </font> \r\n"
                      +"                          </div></td>\r\n"
                      +"                        </tr>\r\n"
                      +"                     </table>",tagInfo["width"]);
            return rt;
        }
    }
}
