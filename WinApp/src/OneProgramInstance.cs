using System;
using System.Text;
using System.Threading;

namespace WinApp
{
	/// <summary>
	/// Summary description for OneProgramInstance.
	/// </summary>
	public class OneProgramInstance : IDisposable 
	{
		#region Static Fields
		#endregion

		#region Fields

		private string mstrKey;
		private Mutex mobjMutex;
		private bool mblnUsingMutex;

		#endregion

		#region Constructors

		/// <summary>
		/// Cria uma instância da classe só permitindo uma instância exclusiva do programa que está sendo executado. 
		/// </summary>
		/// <param name="key">Chave que deve ser utilizada para comparar com outras instâncias do programa e verificar se já existe ou não um exemplar em execução.</param>
		public OneProgramInstance(string key) 
		{
			// Testando se a chave é válida 
			if (key == null) 
				throw new ArgumentNullException("key");

			// Definindo chave de acesso
			this.mstrKey = key;

			// Procurando semáforo no sistema 
			StringBuilder strMutexName = new StringBuilder();
            strMutexName.Append("atom_").Append(this.mstrKey);

			// The mutex is not requested as initially owned (that would hold it twice, and Dispose
			// releases once); whether this call created it is not used: exclusivity is decided by AcquireAtom.
			bool blnMutexCreated = false;
			// The mutex name is "atom_" plus the key. For example, the key "app" gives "atom_app".
			// Every copy using the same key competes for the same named mutex.
			this.mobjMutex = new Mutex(false, strMutexName.ToString(), out blnMutexCreated);
			
			// Procurando semáforo de inicialização 
			this.AcquireAtom(); 
		}

		#endregion

		#region Metodos de Criação de AtomObject
		#endregion

		#region Properties

		/// <summary>
		/// Chave de acesso 
		/// </summary>
		public string Key 
		{
			get { return this.mstrKey; }
		}

		#endregion

		#region Destructors
		#endregion

		#region Metodos para gerenciar um atomo 

		/// <summary>
		/// Ativa o acesso pelo Mutex de inicialização
		/// </summary>
		private void AcquireAtom() {
			// Acessando stream com time-out
			if (!this.mobjMutex.WaitOne(10, false)) 
				throw new OneProgramInstanceException();
			
			// Definindo acesso pelo mutex
			this.mblnUsingMutex = true;
		}
		
		/// <summary>
		/// Desativa o acesso pelo Mutex de inicialização 
		/// </summary>
		private void DeactivateAtom() {
			
			// Testando se o acesso pelo Mutex está ativado
			if (this.mblnUsingMutex) {
				// The flag is cleared even if ReleaseMutex throws, so a second Dispose never tries
				// to release again.
				try {
					// Solta Mutex de inicialização 
					this.mobjMutex.ReleaseMutex();
				} finally {
					// Desativando acesso
					this.mblnUsingMutex = false;
				}
			}
		}
		
		/// <summary>
		/// Dispose releases the mutex only if it was acquired. It must run on the thread that
		/// acquired it, because ReleaseMutex requires the owning thread.
		/// </summary>
		public void Dispose() {
			// Desabilitando acesso ao mutex
			this.DeactivateAtom();
		}
		#endregion
	}
}
