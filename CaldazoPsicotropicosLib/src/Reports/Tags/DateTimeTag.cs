using System;

namespace Caldazo.Psicotropicos.Lib.Reports.Tags
{
    public class DateTimeTag : ReportTag
    {
        #region Construtor

        public DateTimeTag() { }
        #endregion

        #region Métodos

        /// <summary>
        /// Renderiza o texto final da tag. Obtém o formato da data através do atributo format.
        /// <example>
        /// <$datetime format="dd/MM/yyyy hh:mm" $/>
        /// </example>
        /// </summary>
        /// <returns></returns>
        public override String RenderText(TagInfo tagInfo)
        {
            // The indexer returns null when the attribute is absent, and that case is turned into
            // a ReportTagAttributeException.
            string strformat = tagInfo["format"];
            if (strformat == null)
            {
                throw new ReportTagAttributeException("Não foi encontrado o atributo 'format'");
            }

            // The current culture of the running thread is used here, not the invariant one, so
            // names of months and days follow the machine's locale.
            return DateTime.Now.ToString(strformat);
        }
        #endregion
    }
}
