/*
 * Compiled, case-insensitive patterns for scanning report templates. They cover tags in opening
 * "<$name$ ...>", closing "</$name$>" and self-closing "... />" forms, name=value attributes, and
 * %name% parameters with an optional default.
 */
using System.Text.RegularExpressions;

namespace Caldazo.Psicotropicos.Lib.Reports.Tags {
    public class TagRegexes {
        #region Tag Regular Expressions

        /// <summary>
        /// A loose pre-check for anything shaped like a tag, before the stricter tag patterns are
        /// tried.
        /// </summary>
        public static readonly Regex CAN_BE_A_TAG =
            new Regex("<[\\s/]*\\$[^\\$]+\\$[^>]*>",
            RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);

        public static readonly Regex CAN_BE_AN_INTERNAL_PARAMETER =
            new Regex("%[^%]+%", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);

        /// <summary>
        /// The default may be double-quoted, single-quoted or bare. For example, "%count, '0'%"
        /// gives name count and default 0, while "%count%" gives only a name.
        /// </summary>
        public static readonly Regex INTERNAL_PARAMETER_REGEX =
            new Regex("%\\s*" +
            "(?:(?<name>[^,\\s%]+)\\s*,\\s*" +
            "(?:\"(?<default>[^\"]*)\"|'(?<default>[^']*)'|(?<default>[^\\s%]+))" +
            "|(?<name>[^\\s%]+))\\s*%",
            RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);

        public static readonly Regex CLOSED_TAG_REGEX =
            new Regex("<\\s*\\$\\s*(?<name>[^\\s\\$]+)" +
                "[^\\$]*\\$\\s*(?:(?<attributes>[^\\%'\"]*((?:[^\\%]+\\%)|(?:[^']+')|(?:[^\"]+\"))" +
                "*[^/>]*)\\s+|(?<attributes>[^/>]*))/\\s*[^>]*>",
            RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);

        public static readonly Regex BEGIN_TAG_REGEX =
            new Regex("<\\s*\\$\\s*(?<name>[^\\s\\$]+)[^\\$]*\\$\\s*" +
            "(?:(?<attributes>[^\\%'\"]*((?:[^\\%]+\\%)|(?:[^']+')|(?:[^\"]+\"))*[^/>]*)\\s+|(?<attributes>[^/>]*))>",
            RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);

        public static readonly Regex END_TAG_REGEX =
            new Regex("<\\s*/\\s*\\$\\s*(?<name>[^\\s\\$]+)[^\\$]*\\$\\s*[^>]*>",
             RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);

        /// <summary>
        /// A value may be a %...% parameter, a double- or single-quoted string, or a run of text up
        /// to the next whitespace.
        /// </summary>
        public static readonly Regex ATTRIBUTE_TAG_REGEX =
             new Regex("(?<attribute>\\S+)\\s*=\\s*(?:(?<value>%[^%]*%)|\"(?<value>[^\"]*)\"|'(?<value>[^']*)'|(?<value>[^\\s]+))",
             RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);
        #endregion
    }
}
