using System;
using System.Windows.Forms;

namespace WinApp.Sections.Suggestions.Suggestions
{
	/// <summary>
	/// Suggestion for the agency's refusal of a chemical (insumo) sale whose quantity the stock
	/// of the lot does not cover.
	/// </summary>
	public class InsumoQuantidadeVendida : ISuggestion
	{
		public bool IsErrorMatch(string error)
		{
			if (error == null)
				return false;
			string text = error.ToLower();
			return (text.IndexOf("insumo") != -1) && (text.IndexOf("quantidade") != -1);
		}

		public Control CreateSuggestionControl(string error)
		{
			Label lblSuggestion = new Label();
			lblSuggestion.AutoSize = false;
			lblSuggestion.Width = 600;
			lblSuggestion.Height = 45;
			lblSuggestion.ForeColor = System.Drawing.Color.DarkBlue;
			lblSuggestion.Text = "Sugestão: verifique, em Movimentações de Insumos, se a quantidade vendida está na mesma unidade " +
				"de medida do lote e se a entrada (compra ou inventário) do lote foi enviada antes da venda; " +
				"corrija a movimentação e envie o período novamente.";
			return lblSuggestion;
		}
	}
}
