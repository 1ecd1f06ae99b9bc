using System;

namespace WinApp.Anvisa
{
	/// <summary>
	/// Classe de registros de warning
	/// </summary>
	public class WarningItem
	{
		private string mstrTitle = string.Empty;
		private string mstrDescription = string.Empty;

		/// <summary>
		/// Recupera o Valor do título
		/// </summary>
		public string Title
		{
			get
			{ 
				return mstrTitle;
			}
		}

		/// <summary>
		/// Recupera o texto da descrição
		/// </summary>
		public string Description
		{
			get
			{
				return mstrDescription;
			}
		}

		/// <summary>
		/// Cria uma nova instância desse objeto
		/// </summary>
		/// <param name="title">Nome do título</param>
		/// <param name="description">Descrição</param>
		public WarningItem(string title, string description)
		{
			// Both texts are required; a null here fails at construction instead of when Title or
			// Description are read.
			if (title == null) throw new ArgumentNullException("title");
			if (description == null) throw new ArgumentNullException("description");

            mstrTitle = title;
            mstrDescription = description;
		}
	}	

}
