/*
 * Parses tag markup out of a report text into a tree of TagInfo objects. ExtractTagInfos sorts
 * each regex candidate into begin, end or self-closed tags and pairs begin tags with end tags into
 * TagIntervals. It then builds a TagInfo for each interval, sorts them by position and nests every
 * tag whose content span lies inside another's. Each TagInfo reads its name, inner content and
 * attributes once in its constructor. Attribute values that refer to an internal parameter are
 * replaced with the value from ReportTransformer.Instance.ReportParameters.
 */
using System;
using System.Collections.Generic;

using System.Collections.Specialized;
using System.Text.RegularExpressions;

using Caldazo.Psicotropicos.Lib.Reports.Tags;


namespace Caldazo.Psicotropicos.Lib.Reports.Tags
{
    public class TagInfo
    {
        #region Private Fields
        /// <summary>
        /// Begin and end regex matches of this tag; for a self-closed tag both are the same match.
        /// </summary>
        private TagInterval mobjTagInterval;

        private string mstrContent = string.Empty;
        private string mstrName = string.Empty;
        private string mstrWholeContent = string.Empty;

        /// <summary>
        /// Attribute values by name; the NameValueCollection indexer returns null for a name that
        /// is not present.
        /// </summary>
        private NameValueCollection mobjAttributes = new NameValueCollection();
        private List<TagInfo> mobjInnerTags = new List<TagInfo>();
        #endregion

        #region Constructor
        public TagInfo(TagInterval tagInterval, string wholeContent)
        {
            if (tagInterval == null)
            {
                throw new ArgumentNullException("tagInterval");
            }

            if (mstrWholeContent == null)
            {
                throw new ArgumentNullException("mstrWholeContent");
            }

            this.mobjTagInterval = tagInterval;
            this.mstrWholeContent = wholeContent;
            // Parsing runs here, so name, content and resolved attribute values are fixed when the
            // object is built, and report parameters changed later are not seen.
            ExtractData();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Computes the content span between the tags: index is the first character after the begin
        /// tag, and length is the distance to the start of the end tag, or 0 when the end tag
        /// starts before index. Example: a begin tag at 10 with length 8 and an end tag at 25 give
        /// index 18, length 7; a self-closed tag at 10 with length 8 gives index 18, length 0.
        /// </summary>
        private void ExtractLimits(out int index, out int length)
        {
            index = mobjTagInterval.BeginTagMatch.Index + mobjTagInterval.BeginTagMatch.Length;
            length = 0;

            if (mobjTagInterval.EndTagMatch.Index >= index)
            {
                length = mobjTagInterval.EndTagMatch.Index - index;
            }
        }

        private void ExtractData()
        {
            this.mstrName = mobjTagInterval.BeginTagMatch.Groups["name"].Value;

            int intIndex;
            int intLength;
            ExtractLimits(out intIndex, out intLength);

            this.mstrContent = string.Empty;
            if (intLength > 0)
            {
                mstrContent = mstrWholeContent.Substring(intIndex, intLength);
            }

            string strAttributesWithValue = mobjTagInterval.BeginTagMatch.Groups["attributes"].Value;
            foreach (Match objMatch in TagRegexes.ATTRIBUTE_TAG_REGEX.Matches(strAttributesWithValue))
            {
                string strAttribute = objMatch.Groups["attribute"].Value;
                string strValue = objMatch.Groups["value"].Value;

                // A value shaped like an internal parameter is replaced by the report parameter it
                // names, or by the default captured next to that name when the parameter is
                // missing.
                if (TagRegexes.CAN_BE_AN_INTERNAL_PARAMETER.IsMatch(strValue))
                {
                    Match objInternalMatch = TagRegexes.INTERNAL_PARAMETER_REGEX.Match(strValue);
                    string strName = objInternalMatch.Groups["name"].Value;
                    string strDefault = objInternalMatch.Groups["default"].Value;

                    strValue = ReportTransformer.Instance.ReportParameters[strName];
                    if (strValue == null)
                    {
                        if (strDefault == null)
                        {

                            throw new ReportTagException(string.Format("O parâmetro interno '{0}' não existe e não tem nenhum valor default.", strDefault));
                        }
                        else
                        {
                            strValue = strDefault;
                        }
                    }
                }

                // Assigning through the indexer replaces any earlier value, so a repeated
                // attribute keeps its last value.
                this.mobjAttributes[strAttribute] = strValue;
            }
        }

        /// <summary>
        /// True when this tag's content span lies within the given tag's span, both taken from
        /// ExtractLimits. Example: an outer span from 18 to 48 and this span from 25 to 30 give
        /// true. A self-closed tag has length 0, so it counts as inner when its index falls within
        /// the outer span.
        /// </summary>
        public bool IsInnerTag(TagInfo tagInfo)
        {
            int intThisIndex;
            int intThisLength;
            this.ExtractLimits(out intThisIndex, out intThisLength);

            int intTagIndex;
            int intTagLength;
            tagInfo.ExtractLimits(out intTagIndex, out intTagLength);

            if ((intThisIndex >= intTagIndex) && ((intThisIndex + intThisLength) <= (intTagIndex + intTagLength)))
            {
                return true;
            }

            return false;
        }
        #endregion

        #region Public Properties
        public string Name
        {
            get { return this.mstrName; }
        }

        public string Content
        {
            get { return this.mstrContent; }
        }

        public string[] AttributeNames
        {
            get { return mobjAttributes.AllKeys; }
        }

        public string this[string attributeName]
        {
            get { return mobjAttributes[attributeName]; }
        }

        public TagInterval Interval
        {
            get { return this.mobjTagInterval; }
        }

        public List<TagInfo> InnerTags
        {
            get { return this.mobjInnerTags; }
        }

        #endregion

        #region Static Methods

        public static List<TagInfo> ExtractTagInfos(string input)
        {
            Stack<Match> objBeginTagStack = new Stack<Match>();
            List<Match> objEndTagsList = new List<Match>();
            List<TagInterval> objTagIndexesList = new List<TagInterval>();

            List<TagInfo> objTagInfosList = new List<TagInfo>();

            foreach (Match objMatch in TagRegexes.CAN_BE_A_TAG.Matches(input))
            {
                Match objBeginTagMatch = null;
                Match objEndTagMatch = null;
                Match objClosedTagMatch = null;

                // Each candidate span is tried as a begin tag, then as an end tag, then as a
                // self-closed tag; a candidate matching none of the three is dropped.
                objBeginTagMatch = TagRegexes.BEGIN_TAG_REGEX.Match(input, objMatch.Index, objMatch.Length);
                if (objBeginTagMatch.Success)
                {
                    objBeginTagStack.Push(objBeginTagMatch);
                }
                else
                {
                    objEndTagMatch = TagRegexes.END_TAG_REGEX.Match(input, objMatch.Index, objMatch.Length);
                    if (objEndTagMatch.Success)
                    {
                        objEndTagsList.Add(objEndTagMatch);
                    }
                    else
                    {
                        objClosedTagMatch = TagRegexes.CLOSED_TAG_REGEX.Match(input, objMatch.Index, objMatch.Length);
                        if (objClosedTagMatch.Success)
                        {
                            objTagIndexesList.Add(new TagInterval(objClosedTagMatch, objClosedTagMatch));
                        }
                    }
                }
            }

            // Begin tags come off the stack last-seen first, and each takes the first remaining
            // end tag that lies after it, which is then removed from the list. Example: with begin
            // tags at 0 and 5 and end tags at 10 and 20, the tag at 5 takes 10, then the tag at 0
            // takes 20.
            while (objBeginTagStack.Count > 0)
            {
                Match objCurrentBeginTag = objBeginTagStack.Pop();
                bool bolIsMatch = false;
                for (int itrTag = 0; itrTag < objEndTagsList.Count; itrTag++)
                {
                    Match objFinalMatch = objEndTagsList[itrTag];
                    if ((objCurrentBeginTag.Index < objFinalMatch.Index) &&
                        (string.Compare(objCurrentBeginTag.Groups["name"].Value, objCurrentBeginTag.Groups["name"].Value, true) == 0))
                    {
                        TagInterval objInterval = new TagInterval(objCurrentBeginTag, objFinalMatch);
                        objTagIndexesList.Add(objInterval);

                        objEndTagsList.RemoveAt(itrTag);
                        bolIsMatch = true;
                        break;
                    }
                }
                // A begin tag with no later end tag left fails the whole parse; leftover end tags
                // are ignored.
                if (!bolIsMatch)
                {
                    throw new ReportTagException(string.Format("Está faltando uma tag terminadora para '{0}'", objCurrentBeginTag.Groups["name"].Value));
                }
            }

            foreach (TagInterval objInterval in objTagIndexesList)
            {
                TagInfo objTagInfo = new TagInfo(objInterval, input);
                objTagInfosList.Add(objTagInfo);
            }
            // Sorting by begin position puts every enclosing tag ahead of the tags inside it,
            // which the nesting pass below relies on.
            objTagInfosList.Sort(new TagInfoComparer());

            // Tags moved into an enclosing tag are removed from this list; they sit after the
            // current index in sorted order, so the loop skips none, and the list ends up holding
            // only the top-level tags.
            for (int itrTag = 0; itrTag < objTagInfosList.Count; itrTag++)
            {
                SolveInnerTags(objTagInfosList[itrTag], objTagInfosList);
            }


            return objTagInfosList;
        }

        /// <summary>
        /// Moves every tag of tagList whose span lies inside tagInfo into its InnerTags, looping
        /// over a copy because tagList changes meanwhile. It then repeats the step for each child
        /// within the child list. Example: when a contains b and b contains c, a first takes both b
        /// and c, and the call on b moves c from a's list into b's.
        /// </summary>
        private static void SolveInnerTags(TagInfo tagInfo, List<TagInfo> tagList)
        {
            List<TagInfo> objTagInfoList = new List<TagInfo>(tagList);
            foreach (TagInfo objTagInfo in objTagInfoList)
            {
                if ((tagInfo != objTagInfo) &&
                    (objTagInfo.IsInnerTag(tagInfo)))
                {
                    tagList.Remove(objTagInfo);
                    tagInfo.InnerTags.Add(objTagInfo);
                }
            }

            for (int itrTags = 0; itrTags < tagInfo.InnerTags.Count; itrTags++)
            {
                TagInfo objTagInfo = tagInfo.InnerTags[itrTags];
                SolveInnerTags(objTagInfo, tagInfo.InnerTags);
            }
        }

        private class TagInfoComparer : IComparer<TagInfo>
        {
            public int Compare(TagInfo x, TagInfo y)
            {
                // Subtracting begin positions orders tags by where they start in the text.
                return x.Interval.BeginTagMatch.Index - y.Interval.BeginTagMatch.Index;
            }
        }

        #endregion
    }
}
