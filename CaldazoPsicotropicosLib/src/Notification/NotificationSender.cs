/*
 * A single worker thread sends queued notifications and, when the queue is empty, runs registered
 * idle processes one per pass in turn. Callers reach the one shared instance through Instance,
 * register idle processes, call Start once and then enqueue notifications. A manual-reset event
 * wakes the worker whenever an item or a process is added. Between passes the worker waits on that
 * event for at most the latency minutes. Send results are reported through the Sended and
 * ExceptionOnSend events, with NotificationArgs carrying the notification.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;


namespace Caldazo.Psicotropicos.Lib.Notification
{
	public class NotificationArgs : EventArgs
	{
		#region Construtores
		
		public NotificationArgs(INotification notification)
		{
			// A null notification is rejected here, so handlers can rely on Notification being
			// set.
			if (notification == null)
			{
				throw new ArgumentNullException("notification");
			}
			mobjNotification = notification;
		}
		
		#endregion Construtores
		
		#region Propriedades
		
		#region Property Notification
		
		public INotification Notification
		{
			get
			{
				return mobjNotification;
			}
		}
		#endregion

		#endregion Propriedades
		private INotification mobjNotification;

	}
	
	public class NotificationSender : IDisposable
	{

        # region certificado SSL

            public bool OnValidationCallback(
                object sender,
                X509Certificate cert,
                X509Chain chain,
                SslPolicyErrors errors)
            {
                // Accepts a server certificate only when SSL validation reported no errors; the
                // signature matches RemoteCertificateValidationCallback.
                return errors == SslPolicyErrors.None;
            }

        # endregion

		#region Construtor
		
		private NotificationSender()
		{
			// The thread is created here but only started by Start, and a Thread can be started
			// only once, so Start cannot be called a second time.
			mobjNotifProcThread = new Thread(new ThreadStart(NotificationProc));
			mobjNotifProcThread.Name = "NotificationProc";
		}
		
		#endregion Construtor
		
		#region Propriedades de Instancia
		
		#region Property Instance
		
		public static NotificationSender Instance
		{
			get
			{
				return mobjInstance;
			}
		}
		#endregion
		
		#region Property IdleProcNames
		
		public string[] IdleProcNames
		{
			get
			{
				// Copies the registered names into a new array, so the caller cannot change the
				// map through it.
				string[] arrResult = new string[mobjIdleProcMap.Keys.Count];
				mobjIdleProcMap.Keys.CopyTo(arrResult, 0);
				return arrResult;
			}
		}
		#endregion
		#endregion Propriedades de Instancia
		
		#region Eventos
		
		#region Evento ExceptionOnSend
		
		/// <summary>
		/// Disparado quando uma exceção ocorre ao enviar a notificação
		/// </summary>
		public event ExceptionHandler ExceptionOnSend;
		#endregion
		#region Evento Sended
		
		/// <summary>
		/// Disparado quando a notificação for enviada com sucesso.
		/// </summary>
		public event  NotificationHandler Sended;
		
		#endregion 
		
		#endregion Eventos
		
		#region Métodos de Instancia
		
		#region MObj Finalize
		
		~NotificationSender()
		{
			Dispose(false);
		}
		#endregion
		#region GetIdleProcesss
		
		public IIdleProcess GetIdleProcesss(string idleProcName)
		{
			// The Dictionary indexer throws KeyNotFoundException for a name that was never
			// registered.
			return mobjIdleProcMap[idleProcName];
		}
		#endregion
		#region Start
		
		/// <summary>
		/// Inicia o processo de envio de notificações.
		/// </summary>
		public void Start()
		{
			// The flag is cleared before the thread starts, so the loop does not exit on its first
			// check.
			mblnIsStopped = false;
			mobjNotifProcThread.Start();
		}
		#endregion
		#region NotificationProc
		
		/// <summary>
		/// Thread que processa a fila de notificações e envia para seus respectivos destinatários.
		/// </summary>
		private void  NotificationProc()
		{
			while (true)
			{
				if (this.mblnIsStopped)
				{
					break;
				}
				if (mobjNotifQueue.Count == 0)
				{
					// The event is reset only while the queue is empty, so the wait at the end of
					// the pass blocks until new work arrives or the timeout passes.
					mobjNotifEv.Reset();
				}
				if (mobjNotifQueue.Count > 0)
				{
					INotification notification = (INotification) mobjNotifQueue.Dequeue();
					try
					{
						// Each notification is dequeued before sending and is not put back, so a
						// failed send is reported once through ExceptionOnSend and then dropped.
						notification.Send();
						if (Sended != null)
						{
							Sended(new NotificationArgs(notification));
						}
					}
					catch(Exception ex)
					{			
						if (ExceptionOnSend != null)
						{
							ExceptionOnSend(new NotificationArgs(notification), ex);
						}
				    }
			    }
				else if (mobjIdleProcList.Count > 0)
				{
					// When the index runs past the end, the rotation wraps back to the first
					// process and the wait per pass becomes one minute.
					if (mintIdleProcIndex >= mobjIdleProcList.Count)
					{
						mintIdleProcIndex = 0;
						mintLatencyMinutes = 1;
					}
					IIdleProcess idleProc = (IIdleProcess) mobjIdleProcList[mintIdleProcIndex];
							try
					{
						idleProc.DoProcess();
					}
					catch
					{
						//ignora o erro, evita que o processamento do envio das notificacoes pare de funcionar caso 
						//aconteca um erro inesperado.
					}
					mintIdleProcIndex++;
				}
				// While mintLatencyMinutes is still 0, this wait returns at once.
				this.mobjNotifEv.WaitOne(TimeSpan.FromMinutes(mintLatencyMinutes), false);
			}
		}
		#endregion
		#region RegisterIdleProcess
		
		public void RegisterIdleProcess(string idleProcName, IIdleProcess idleProc)
		{
			lock (mobjIdleProcList.SyncRoot)
			{
				// Duplicates are checked by instance. Reusing a name for a different instance
				// replaces the map entry, but both instances stay in the rotation.
				if (!mobjIdleProcList.Contains(idleProc))
				{
					mobjIdleProcMap[idleProcName] = idleProc;
					mobjIdleProcList.Add(idleProc);
					// Wakes the worker so the new process gets a turn without waiting for the
					// timeout.
					mobjNotifEv.Set();
				}
			}
		}
		#endregion
		#region EnqueueNotification
		
		/// <summary>
		/// Adiciona uma notificação na fila de notificações 
		/// </summary>
		/// <param name="notification"></param>
		public void EnqueueNotification(INotification notification)
		{
			lock (mobjNotifQueue.SyncRoot)
			{
				mobjNotifQueue.Enqueue(notification);
				// Setting the event under the lock wakes the worker as soon as an item is queued.
				mobjNotifEv.Set();
			}
		}
		#endregion
		#region Dispose
		
		protected void Dispose(bool disposing)
		{
			// The flag starts as true, so disposing an instance that was never started does
			// nothing.
			if (!mblnIsStopped)
			{
				mblnIsStopped = true;
				// The event is set before the abort so that a worker blocked in WaitOne wakes up.
				mobjNotifEv.Set();
					mobjNotifProcThread.Abort();
			}
		}
		
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
		
		#endregion Métodos de Instancia
		
		#region Campos
		
		/// <summary>
		/// Created eagerly, and the private constructor keeps this the only instance.
		/// </summary>
		private static NotificationSender mobjInstance = new NotificationSender();
		private Queue mobjNotifQueue = Queue.Synchronized(new Queue());
		private bool mblnIsStopped = true;
		private Thread mobjNotifProcThread;
		private ManualResetEvent mobjNotifEv = new ManualResetEvent(false);
		private ArrayList mobjIdleProcList = ArrayList.Synchronized(new ArrayList());
		private int mintIdleProcIndex;
		/// <summary>
		/// Starts at 0 and becomes 1 after the first wrap of the idle rotation. It sets how many
		/// minutes the worker waits between passes.
		/// </summary>
		private int mintLatencyMinutes;
		private Dictionary<string, IIdleProcess> mobjIdleProcMap = new Dictionary<string,IIdleProcess>();
		#endregion Campos
	}
}
