/*
 * Converts between a NameValueCollection and text of key=value pairs joined by '&'; only
 * StringToCollection URL-decodes values, and keys pass through unchanged in both directions.
 */
using System;
using System.Text;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Web;

namespace SoftwareERPLib.Util
{
 public class Convert
  {
    #region Public Static Functions
    public static string CollectionToString(NameValueCollection objCollection)
    {
        StringBuilder strResult = new StringBuilder();

        foreach (string strKey in objCollection.Keys)
        {
            if (strResult.Length > 0)
            {
                strResult.Append("&");
            }
            strResult.Append(strKey);
            strResult.Append("=");
            strResult.Append(objCollection[strKey]);
        }

        return strResult.ToString();
    }

    public static NameValueCollection StringToCollection(string strValue)
    {
        NameValueCollection objResult = new NameValueCollection();

        Regex objRegex = new Regex(@"(?<key>[^\=]+)\=\s*(?<value>[^\&]*)\&",
       RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase);

        // The appended '&' ends the last pair for the regex. For example, "a=1&b=x%20y" yields
        // a="1" and b="x y"; a repeated key keeps its last value, and empty or null input yields
        // an empty collection.
        foreach (Match objMatch in objRegex.Matches(strValue + "&"))
        {
            var strKey = objMatch.Groups["key"].Value;
            var strMatchValue = objMatch.Groups["value"].Value;

            objResult[strKey] = HttpUtility.UrlDecode(strMatchValue);
        }

        return objResult;
    }
    #endregion
  }
}
