/*
 * Replaces one tag pair inside a report text with either the text a ReportTag renders for it or a
 * given string. The replaced span runs from the first character of the begin tag through the last
 * character of the end tag. The overloads taking leftOffset move the start position left, for
 * input that no longer begins where the tag matches were measured.
 */
using System;
using System.Collections.Generic;


namespace Caldazo.Psicotropicos.Lib.Reports.Tags
{
    public class TagReplacer
    {
        public TagReplacer()
        {
        }

        public static string Replace(TagInfo tagInfo, ReportTag reportTag, string input)
        {
            string strReplaceText = reportTag.RenderText(tagInfo);

            int firstCharIndex = tagInfo.Interval.BeginTagMatch.Index;
            // The span covers the distance from begin to end tag plus the end tag's length.
            // Example: begin at 10 and an end tag of length 6 at 30 give 20 + 6 = 26 characters
            // removed (10 to 35), and the rendered text is inserted at 10.
            int removeOffset = (tagInfo.Interval.EndTagMatch.Index - tagInfo.Interval.BeginTagMatch.Index) + tagInfo.Interval.EndTagMatch.Length;

            string tagRemoved = input.Remove(firstCharIndex, removeOffset);
            tagRemoved = tagRemoved.Insert(firstCharIndex, strReplaceText);

            return tagRemoved;
        }

        public static string Replace(int leftOffset, TagInfo tagInfo, ReportTag reportTag, string input)
        {
            string strReplaceText = reportTag.RenderText(tagInfo);

            // leftOffset shifts only the start; the length removed is unchanged. With the same
            // begin 10, end 30 of length 6 and leftOffset 4, 26 characters are removed starting at
            // 6.
            int firstCharIndex = tagInfo.Interval.BeginTagMatch.Index - leftOffset;
            int removeOffset = (tagInfo.Interval.EndTagMatch.Index - tagInfo.Interval.BeginTagMatch.Index) + tagInfo.Interval.EndTagMatch.Length;

            // Remove throws ArgumentOutOfRangeException if the start is negative or the span runs
            // past the end of input.
            string tagRemoved = input.Remove(firstCharIndex, removeOffset);
            tagRemoved = tagRemoved.Insert(firstCharIndex, strReplaceText);

            return tagRemoved;
        }

        public static string Replace(TagInfo tagInfo, string replace, string input)
        {
            // Removal works the same as in the rendered overloads, but the replacement text is
            // used exactly as given.
            string strReplaceText = replace;

            int firstCharIndex = tagInfo.Interval.BeginTagMatch.Index;
            int removeOffset = (tagInfo.Interval.EndTagMatch.Index - tagInfo.Interval.BeginTagMatch.Index) + tagInfo.Interval.EndTagMatch.Length;

            string tagRemoved = input.Remove(firstCharIndex, removeOffset);
            tagRemoved = tagRemoved.Insert(firstCharIndex, strReplaceText);

            return tagRemoved;
        }

        public static string Replace(int leftOffset, TagInfo tagInfo, string replace, string input)
        {
            string strReplaceText = replace;

            int firstCharIndex = tagInfo.Interval.BeginTagMatch.Index - leftOffset;
            int removeOffset = (tagInfo.Interval.EndTagMatch.Index - tagInfo.Interval.BeginTagMatch.Index) + tagInfo.Interval.EndTagMatch.Length;

            string tagRemoved = input.Remove(firstCharIndex, removeOffset);
            tagRemoved = tagRemoved.Insert(firstCharIndex, strReplaceText);

            return tagRemoved;
        }
    }
}
