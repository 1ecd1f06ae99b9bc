using System;

namespace Caldazo.Psicotropicos.Lib.Reports.Tags
{
    /// <summary>
    /// Every concrete tag must override RenderText. The base version always throws
    /// NotSupportedException.
    /// </summary>
    public abstract class ReportTag
    {
        #region Base methods

        /// <summary>
        /// Gera o texto final da tag, baseado nas informações recebidas.
        /// </summary>
        /// <param name="tagInfo"></param>
        /// <returns></returns>
        public virtual string RenderText(TagInfo tagInfo) {
            throw new NotSupportedException();
        }
        #endregion
    }
}
