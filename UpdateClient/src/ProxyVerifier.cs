/*
 * Checks connectivity on a background thread, first with the current proxy setting and then with
 * it toggled. When neither works, it asks the host through events to fix the configuration. Start
 * launches the worker and WaitOne joins it; VerificationSuccess or ProxyConfigCancelled report the
 * outcome on the worker thread.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace UpdateClient
{
	public class ProxyVerifier
	{
		/// <summary>
		/// Delegate usado pelo método de configuração do proxy.
		/// </summary>
		public delegate void ProxyConfigHandler(object sender, ProxyConfigArgs e);

		#region Eventos
		public event ProxyConfigHandler ProxyConfigNeeded;

		public event ProxyConfigHandler ProxyErrorMessage;

		public event EventHandler ProxyConfigCancelled;

		public event EventHandler VerificationSuccess;
		#endregion // Eventos

		#region Definição de Classes

		public class ProxyConfigArgs : EventArgs
		{
			private string _errorMessage;
			private bool _cancelled;

			public string ErrorMessage
			{
				get { return this._errorMessage; }
				set { this._errorMessage = value; }
			}

			public bool Cancelled
			{
				get { return this._cancelled; }
				set { this._cancelled = value; }
			}
		}
		#endregion Definição de Classes

		private object _proxyVerifierSync = new object();

		private void ThreadProc()
		{
			Proxy.ProxyConfig proxyConfig = new Proxy.ProxyConfig();
			string errorMessage = string.Empty;

			// Each failed check tries the opposite proxy setting once and keeps it if it works.
			// Otherwise the original setting is restored, the first error is shown, the host is
			// asked to reconfigure, and the check repeats until it passes or the handler sets
			// Cancelled.
			while (!proxyConfig.VerifyConnection(ref errorMessage))
			{
				proxyConfig.UsingProxy = !proxyConfig.UsingProxy;
				proxyConfig.ApplyChanges();
				string errorMessageNotProxy = string.Empty;
				if (proxyConfig.VerifyConnection(ref errorMessageNotProxy))
					break;
				proxyConfig.UsingProxy = !proxyConfig.UsingProxy;
				proxyConfig.ApplyChanges();

				ProxyConfigArgs args = new ProxyConfigArgs();

				args.ErrorMessage = errorMessage;
				if (this.ProxyErrorMessage != null)
					this.ProxyErrorMessage(this, args);

				// A ProxyConfigNeeded handler is needed only once both settings fail; without one,
				// this exception escapes the worker thread.
				if (this.ProxyConfigNeeded == null)
					throw new InvalidOperationException("Não foi mapeado nenhum método para ProxyConfigNeeded.");

				this.ProxyConfigNeeded(this, args);
				if (args.Cancelled)
				{
					if (this.ProxyConfigCancelled != null)
						this.ProxyConfigCancelled(this, System.EventArgs.Empty);
					return;
				}
			}

			if (this.VerificationSuccess != null)
				this.VerificationSuccess(this, EventArgs.Empty);
		}

		private Thread _threadProc;

		private bool _inProcess;

		public void Start()
		{
			lock (_proxyVerifierSync)
			{
				this._threadProc = new Thread(new ThreadStart(ThreadProc));
				this._threadProc.Name = "ProxyVerifierProc";
				this._threadProc.Start();
				this._inProcess = true;
			}
		}

		/// <summary>
		/// Throws unless Start has been called. The join happens outside the lock, so waiting does
		/// not hold up other callers.
		/// </summary>
		public void WaitOne(int timeout)
		{
			lock (this._proxyVerifierSync)
			{
				if (!this._inProcess)
					throw new InvalidOperationException("Não é possível chamar WaitOne() sem ter chamado Start() antes.");
			}
			this._threadProc.Join(timeout);
		}

		public void WaitOne()
		{
			// -1 is Timeout.Infinite, so this blocks until the worker ends.
			this.WaitOne(-1);
		}

	}
}
