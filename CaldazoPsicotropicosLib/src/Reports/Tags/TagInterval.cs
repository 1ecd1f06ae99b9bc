using System.Text.RegularExpressions;


namespace Caldazo.Psicotropicos.Lib.Reports.Tags
{
    /// <summary>
    /// This pairs the regex match of a begin tag with the match of its end tag. The text between
    /// the two matches is the body of the tag.
    /// </summary>
    public class TagInterval
    {
        private Match mobjBeginTagMatch;
        private Match mobjEndTagMatch;


        #region Propriedades

        /// <summary>
        /// Obtém o Match do início da tag.
        /// </summary>
        public Match BeginTagMatch
        {
            set { mobjBeginTagMatch = value; }
            get { return mobjBeginTagMatch; }
        }

        /// <summary>
        /// Obtém o Match do final da tag
        /// </summary>
        public Match EndTagMatch
        {
            set { mobjEndTagMatch = value; }
            get { return mobjEndTagMatch; }
        }

        #endregion

        #region Construtor

        /// <summary>
        /// Cria o intervalo da tag.
        /// </summary>
        /// <param name="beginTagMatch">Match com o início da tag</param>
        /// <param name="endTagMatch">Match com o final da tag</param>
        public TagInterval(Match beginTagMatch, Match endTagMatch)
        {
            mobjBeginTagMatch = beginTagMatch;
            mobjEndTagMatch = endTagMatch;
        }

        #endregion
    }
}
