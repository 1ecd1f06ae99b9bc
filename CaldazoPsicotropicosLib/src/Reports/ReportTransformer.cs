using System;
using System.Collections.Specialized;
using System.Collections.Generic;

using Caldazo.Psicotropicos.Lib;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Reports.DataProviders;
using Caldazo.Psicotropicos.Lib.Reports.Tags;

namespace Caldazo.Psicotropicos.Lib.Reports
{
    /// <summary>
    /// Transforma um relatório convertendo as tags para HTML.
    /// </summary>
    public class ReportTransformer
    {
        #region Processing
        //
        // Maps the tags to Tag Objects
        //
        private Dictionary<string, ReportTag> mobjTags = new Dictionary<string, ReportTag>();
        /// <summary>
        /// Instance-wide, so on the shared Instance these parameters are seen by every caller.
        /// </summary>
        private NameValueCollection mobjReportParameters = new NameValueCollection();

        private static ReportTransformer mobjInstance = new ReportTransformer();

        public static ReportTransformer Instance
        {
            get { return mobjInstance; }
        }

        public ReportTransformer()
        {
            // Only DateTime and Records are registered; any other tag name in a template throws in
            // GetHTML.
            RegisterTag("DateTime", new DateTimeTag());
            RegisterTag("Records", new RecordsTag());
        }

        private void RegisterTag(string tagName, ReportTag tag)
        {
            // Names are lower-cased here and at lookup, so tag matching ignores case.
            string strTagName = tagName.ToLower();

            // Throws if a tag is already registered with the given name
            if (mobjTags.ContainsKey(strTagName))
            {
                throw new System.InvalidOperationException("Já existe uma tag cadastrada.");
            }

            mobjTags[strTagName] = tag;
        }

        public NameValueCollection ReportParameters
        {
            get { return mobjReportParameters; }
        }

        /// <summary>
        /// Converte um relatorio para HTML.
        /// </summary>
        public string GetHTML(string input)
        {
            string strInput = input;

            // Extract informations about all tags (name, indexs, attributes, etc.) in a preprocess step,
            // to avoid messing with the indexes as we replace tags with final text.
            List<TagInfo> lstTags = TagInfo.ExtractTagInfos(strInput);

            // After all information about all tags are extracted we process
            // each tag in reverse order (starting by the last tag) so as not
            // to messe with the index of the tags for the tag conversions we
            // perform next.
            for (int i = lstTags.Count - 1; i >= 0; i--)
            {
                // Gets the 'information' object for the tag
                ReportTag tag;
                // TryGetValue leaves tag null when the name is unknown, which the check below
                // turns into an exception.
                mobjTags.TryGetValue(lstTags[i].Name.ToLower(), out tag);

                // Checks for a missing tag
                if (tag == null)
                {
                    throw new ReportTagException(string.Format("Não foi possível encontrar um tratador para a tag '{0}'", lstTags[i].Name));
                }
                // Going from last to first keeps the earlier tags' offsets valid, since each
                // replacement changes text only at or after its own tag.
                strInput = TagReplacer.Replace(lstTags[i], tag, strInput);
            }
            return strInput;
        }
        #endregion
    }
}
