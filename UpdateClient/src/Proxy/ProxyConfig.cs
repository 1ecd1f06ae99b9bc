using System;
using System.Net;
using UpdateClient.Properties;

namespace UpdateClient.Proxy
{
	/// <summary>
	/// Configuração de proxy do programa, guardada nas configurações do usuário
	/// (UsingProxy, ProxyAddress; o endereço verificado é VerifyConnectionUrl).
	/// </summary>
	public class ProxyConfig
	{
		private bool _usingProxy;
		private string _proxyAddress;

		public ProxyConfig()
		{
			this._usingProxy = Settings.Default.UsingProxy;
			this._proxyAddress = Settings.Default.ProxyAddress;
		}

		public bool UsingProxy
		{
			get { return this._usingProxy; }
			set { this._usingProxy = value; }
		}

		/// <summary>
		/// Salva a configuração e a aplica a todas as requisições do programa.
		/// </summary>
		public void ApplyChanges()
		{
			Settings.Default.UsingProxy = this._usingProxy;
			Settings.Default.Save();
			WebRequest.DefaultWebProxy = this.CreateProxy();
		}

		/// <summary>
		/// Faz uma requisição a VerifyConnectionUrl com esta configuração.
		/// </summary>
		public bool VerifyConnection(ref string errorMessage)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Settings.Default.VerifyConnectionUrl);
			request.Proxy = this.CreateProxy();
			try
			{
				using (request.GetResponse())
					return true;
			}
			catch (WebException ex)
			{
				errorMessage = ex.Message;
				return false;
			}
		}

		private IWebProxy CreateProxy()
		{
			// null: conexão direta.
			return this._usingProxy ? new WebProxy(this._proxyAddress) : null;
		}
	}
}
