/*
 * Builds database-neutral SQL fragments by passing each request to the default factory held by
 * FactoryManager. Like, the single-field SuperLike, OffSet and Limit each first call
 * InstallFactory. InstallFactory installs a factory from the AppStrConnection setting only inside
 * a web request and only while no default exists, so elsewhere a default must already be
 * installed. SuperLike splits the search text into words, makes one Like per word with both ends
 * free, and joins words, then fields, with AND or OR.
 */
using System;
using System.Text;
using System.Web;
using Bridevan.Biblioteca.DatabaseLib.Factories;

public class SQLFormat
{
	public SQLFormat()
	{
	}

	/// <summary>
	/// Upper-cases the input, then replaces each vowel or C, accented or not, with a bracket class
	/// of its forms and keeps every other character. For example, "Caça" gives
	/// [CÇ][AÀÁÃÄÂ][CÇ][AÀÁÃÄÂ]. Null input throws on ToUpper.
	/// </summary>
	public static string ToAccentInsensitive(string strValue)
	{
		string strRet = "";
		string strSample;
		strValue = strValue.ToUpper();

		for( int index = 0; index < strValue.Length; index++)
		{
			strSample = strValue.Substring(index,1);
			switch (strSample)
			{
				case "A":
				case "À":
				case "Á":
				case "Ã":
				case "Ä":
				case "Â":
					strRet = strRet + "[AÀÁÃÄÂ]";
					break;
				case "E":
				case "É":
				case "Ê":
				case "Ë":
					strRet = strRet + "[EÉÊË]";
					break;
				case "I":
				case "Í":
				case "Î":
				case "Ï":
					strRet = strRet + "[IÍÎÏ]";
					break;
				case "O":
				case "Ó":
				case "Ô":
				case "Ö":
				case "Õ":
					strRet = strRet + "[OÓÔÖÕ]";
					break;
				case "U":
				case "Ú":
				case "Û":
				case "Ü":
					strRet = strRet + "[UÚÛÜ]";
					break;
				case "C":
				case "Ç":
					strRet = strRet + "[CÇ]";
					break;
				default:
					strRet = strRet + strSample;
					break;
			}
		}

		return strRet;
	}

    /// <summary>
    /// The other spellings the callers use stand for the same two operators; Operator writes
    /// the SQL word, since ToString() of a value with several names may return any of them.
    /// </summary>
    public enum EnumSQLLogic
    {
        AND,
        OR,
        And = AND, and = AND, AND_CLAUSE = AND, AND_Logic = AND, AndLogic = AND, LOGIC_AND = AND, None = AND,
        Or = OR, or = OR, OR_CLAUSE = OR, OrLogic = OR, LOGIC_OR = OR, LIKE = OR, WHERE = OR
    }

    /// <summary>
    /// Compares by value, so every alias of OR yields "OR" and everything else yields "AND".
    /// </summary>
    private static string Operator(EnumSQLLogic udtLogic)
    {
        return udtLogic == EnumSQLLogic.OR ? "OR" : "AND";
    }

    /// <summary>Any field may match (OR); every word must match in it (AND).</summary>
    public static string SuperLike(string[] strFieldsList, string strFindExpression)
    {
        return SuperLike(strFieldsList, strFindExpression, EnumSQLLogic.OR, EnumSQLLogic.AND);
    }

    public static string SuperLike(string strField, string strFindExpression)
    {
        return SuperLike(strField, strFindExpression, EnumSQLLogic.AND);
    }

    /// <summary>
    /// A null search text becomes empty, which Split turns into one empty word, giving a single
    /// pattern of just %%. Each field's result is wrapped in spaced parentheses and joined by the
    /// field operator, and an empty field list returns an empty string. For example, fields A and B
    /// with "ana rita" give A matching ana AND rita, OR B matching ana AND rita.
    /// </summary>
    public static string SuperLike(string[] strFieldsList, string strFindExpression, EnumSQLLogic udtLogicBetweenFields, EnumSQLLogic udtLogicBetweenExpressionParts)
    {
        if (strFindExpression == null)
            strFindExpression = "";

        StringBuilder Query = new StringBuilder();
        foreach (string strField in strFieldsList)
        {
            if (Query.Length != 0)
                Query.Append(Operator(udtLogicBetweenFields));

            Query.Append(" (" + SuperLike(strField, strFindExpression, udtLogicBetweenExpressionParts) + ") ");
        }

        if (Query.Length > 0)
            return "(" + Query.ToString() + ")";
        else
            return Query.ToString();
    }

	/// <summary>
	/// Split with no arguments breaks on whitespace, so each word becomes Like(field, word, true,
	/// true). A run of spaces adds empty words, whose patterns are only %%. Unlike the array
	/// overload, a null search text throws here.
	/// </summary>
	public static string SuperLike(string strField, string strFindExpression, EnumSQLLogic udtLogicBetweenExpressionParts)
	{
		InstallFactory();
		Factory objFactory = FactoryManager.Instance.DefaultFactory;

		string[] strExpressions = strFindExpression.Split();
		StringBuilder sb = new StringBuilder();
		
		sb.Append("(");
		for(int i=0; i< strExpressions.Length ; i++)
		{
			sb.Append("(");
			sb.Append(objFactory.Like(strField, strExpressions[i],true,true));
			sb.Append(")");
			if ((i+1) < strExpressions.Length)
				sb.Append(" ").Append(Operator(udtLogicBetweenExpressionParts)).Append(" ");
		}
		sb.Append(")");

		return sb.ToString();
	}

	public static string Like(string strField, string strFindExpression, bool blnStartFree, bool blnEndFree)
	{
		InstallFactory();
		Factory objFactory = FactoryManager.Instance.DefaultFactory;

		return objFactory.Like(strField, strFindExpression, blnStartFree, blnEndFree);
	}

	/// <summary>
	/// Installs only inside a web request and only while no default factory exists, so the setting
	/// is read until a default is in place.
	/// </summary>
	protected static void InstallFactory() 
	{
		if (HttpContext.Current != null && FactoryManager.Instance.DefaultFactory == null)
		{
			String strConnection = System.Configuration.ConfigurationManager.AppSettings["AppStrConnection"];
			FactoryManager.Instance.InstallFactory(strConnection);
		}
	}

	/// <summary>
	/// Pads the dialect keyword with spaces so it can be concatenated straight into a SELECT.
	/// </summary>
	public static string OffSet(long lngFirstRegister)
	{
		InstallFactory();
		Factory objFactory = FactoryManager.Instance.DefaultFactory;

		return string.Format(" {0} ", objFactory.OffSet(lngFirstRegister));
	}

	public static string Limit(long lngLimit)
	{
		InstallFactory();
		Factory objFactory = FactoryManager.Instance.DefaultFactory;

		return string.Format(" {0} ", objFactory.Limit(lngLimit));
	}
}
