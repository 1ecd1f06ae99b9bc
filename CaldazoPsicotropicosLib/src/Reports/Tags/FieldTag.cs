/*
 * Renders a report tag as the text of one column from the row given at construction, choosing the
 * column by the tag's name attribute.
 */
using System;
using System.Web;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.Reports.Tags
{
	/// <summary>
	/// Summary description for FieldTag.
	/// </summary>
	public class FieldTag : ReportTag
	{
		#region Members

		private DataObjectRow mobjDataObjectRow;
		#endregion

		#region Constructors
		
		public FieldTag(DataObjectRow dataObjectRow)
		{
			// error
			if(dataObjectRow == null)
			{
				throw new ArgumentNullException("dataObjectRow");
			}
			mobjDataObjectRow = dataObjectRow;
		}
		#endregion

		#region Methods

		public override string RenderText(TagInfo tagInfo)
		{
			string field = tagInfo["name"];

			if(field == null)
			{
				// Without a name attribute the tag cannot pick a column, so rendering stops with
				// ReportTagException.
				throw new ReportTagException("Atributo não encontrado 'Field'");
			}
			return mobjDataObjectRow[field].ToString();
		}	
		#endregion
	}
}
