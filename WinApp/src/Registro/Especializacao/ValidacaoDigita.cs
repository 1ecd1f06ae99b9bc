using System;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using WinApp.Registro.Base;
using WinApp.Singleton;

namespace WinApp.Registro.Especializacao
{
	/// <summary>
	/// Registro do programa: pergunta ao servidor de licenças se o CNPJ da farmácia está registrado;
	/// enquanto não estiver, o programa corre na licença de avaliação, contada desde a primeira execução.
	/// </summary>
	public class ValidacaoDigita
	{
		public const int DIAS_AVALIACAO = 30;
		private const string VALOR_INICIO = "InicioAvaliacao";

		private static ValidacaoDigita mobjInstance = new ValidacaoDigita();

		public static ValidacaoDigita Instance
		{
			get { return mobjInstance; }
		}

		private ValidacaoDigita()
		{
		}

		/// <summary>
		/// Resposta do servidor de licenças para o CNPJ e email informados, ou null se não foi possível contactá-lo.
		/// </summary>
		internal string ConsultaServidor(string cnpj, string email)
		{
			try
			{
				using (WebClient client = new WebClient())
				{
					NameValueCollection campos = new NameValueCollection();
					campos.Add("cnpj", cnpj);
					campos.Add("email", email);
					byte[] resposta = client.UploadValues(Properties.Settings.Default.WinApp_Registro_Servidor, "POST", campos);
					return Encoding.UTF8.GetString(resposta);
				}
			}
			catch (WebException)
			{
				return null;
			}
		}

		/// <summary>
		/// O registro só vale quando o servidor responde OK.
		/// </summary>
		private bool EstaRegistrado(string resposta)
		{
			return resposta != null && resposta.Trim().StartsWith("OK", StringComparison.Ordinal);
		}

		/// <summary>
		/// Dias que faltam da licença de avaliação (a primeira chamada marca o seu início).
		/// </summary>
		public int DiasRestantes
		{
			get
			{
				RegistryKey key = RegistryData.AppRegistry.Instance.UserKey.CreateSubKey("Registro");
				object inicio = key.GetValue(VALOR_INICIO);
				if (inicio == null)
				{
					inicio = DateTime.Today.Ticks.ToString();
					key.SetValue(VALOR_INICIO, inicio);
				}
				int usados = (int)(DateTime.Today - new DateTime(Convert.ToInt64(inicio))).TotalDays;
				return Math.Max(0, DIAS_AVALIACAO - usados);
			}
		}

		/// <summary>
		/// Registro feito ao entrar no programa: sem registro, vale a licença de avaliação enquanto durar.
		/// </summary>
		public bool ValidacaoAutomatica()
		{
			if (EstaRegistrado(ConsultaServidor(CurrentDrugstore.Instance.CompanyCNPJ, CurrentDrugstore.Instance.EmployeeEmail)))
			{
				return true;
			}
			if (DiasRestantes > 0)
			{
				return true;
			}
			MessageBox.Show("A sua licença de avaliação terminou e o programa não está registrado.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			return false;
		}

		/// <summary>
		/// Registro pedido pelo usuário (Ajuda › Registrar...): mostra a resposta do servidor e, sem registro,
		/// os dias que faltam da licença de avaliação.
		/// </summary>
		public bool ValidacaoManual()
		{
			string resposta = ConsultaServidor(CurrentDrugstore.Instance.CompanyCNPJ, CurrentDrugstore.Instance.EmployeeEmail);
			if (EstaRegistrado(resposta))
			{
				MessageBox.Show("O programa foi registrado com sucesso.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return true;
			}
			MessageBox.Show(resposta == null ? "Não foi possível contactar o servidor de registro." : "O registro foi recusado:\r\n" + resposta,
				Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			using (fRegistre dlg = new fRegistre())
			{
				dlg.MostraTelaDeRegistro(DiasRestantes, DIAS_AVALIACAO);
			}
			return false;
		}
	}
}
