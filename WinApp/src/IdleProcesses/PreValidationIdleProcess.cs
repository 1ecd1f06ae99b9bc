using System;
using System.Windows.Forms;

using Caldazo.Psicotropicos.Lib.Notification;
using Caldazo.Psicotropicos.Lib.DataObjects;

using WinApp.Messages;
using WinApp.Anvisa;
using WinApp.Sections;

namespace WinApp.IdleProcesses
{
	/// <summary>
	/// Idle task that pre-validates the pending period at most once per PRE_VALIDATION_INTERVAL and
	/// raises error or send-suggestion events.
	/// </summary>
	public class PreValidationIdleProcess : IIdleProcess
	{
		public class PreValidationIdleProcessEventArgs : EventArgs
		{
			private MessageValidator mobjMessageValidator;

			public MessageValidator Validator
			{
				get { return mobjMessageValidator; }
				set { mobjMessageValidator = value; }
			}


			DateTime mdtStartDate = DateTime.MinValue;
			DateTime mdtEndDate = DateTime.MinValue;

			public DateTime StartDate
			{
				get { return mdtStartDate; }
				set { mdtStartDate = value; }
			}

			public DateTime EndDate
			{
				get { return mdtEndDate; }
				set { mdtEndDate = value; }
			}

			/// <summary>
			/// The validator is required so handlers can always read its results.
			/// </summary>
			public PreValidationIdleProcessEventArgs(MessageValidator messageValidator)
			{
				if(messageValidator == null)
					throw(new ArgumentNullException("messageValidator"));

				mobjMessageValidator = messageValidator;
			}
		}

		// a delegate type for hooking up change notifications
		public delegate void PreValidationIdleProcessHandler(object sender, PreValidationIdleProcessEventArgs e);

		const int VALID_DAYS_INTERVAL_TO_SEND = 5;
		public event PreValidationIdleProcessHandler PreValidationError;
		public event PreValidationIdleProcessHandler PreValidationNotifySend;

		static readonly TimeSpan PRE_VALIDATION_INTERVAL = TimeSpan.FromMinutes(15);


		DateTime mdtLastVerification = DateTime.MinValue;


		public PreValidationIdleProcess()
		{

		}

		private DateTime GetNextStartDate()
		{
			WebAnvisa webAnvisa = new WebAnvisa();
			webAnvisa.DoLogin(Singleton.CurrentDrugstore.Instance.Email, Singleton.CurrentDrugstore.Instance.Password, Singleton.CurrentDrugstore.Instance.CompanyCNPJ);

			// The next period begins the day after the last date the web service accepted.
			return webAnvisa.GetLastValidMovimentationDate().AddDays(1);
		}

		private TopMessage CreateEmptyTopMessage(DateTime startDate, DateTime endDate)
		{
			TopMessage topMessage = new TopMessage();

			topMessage.StartDate = startDate;
			topMessage.EndDate = endDate;

			return topMessage;
		}

		private void PreValidate(TopMessage topMessage)
		{
			WebAnvisa webAnvisa = new WebAnvisa();
			webAnvisa.DoLogin(Singleton.CurrentDrugstore.Instance.Email, Singleton.CurrentDrugstore.Instance.Password, Singleton.CurrentDrugstore.Instance.CompanyCNPJ);

			MessageValidator messageValidator = new MessageValidator(webAnvisa, topMessage);

			// faz a pré-valização
			// se válido...
			if(messageValidator.Validate() == true)
			{
				TimeSpan dateInterval = topMessage.EndDate - topMessage.StartDate;
				DateTime lastSendDate = TopMessage.SelectLastSendDate();

				// Only the whole-day part of the span counts, so a period shorter than 5 full days
				// is validated but never suggested for sending.
				if(dateInterval.Days >= VALID_DAYS_INTERVAL_TO_SEND)
				{
					// somente notificar se passou um dia após o ultimo envio ou se nunca foi enviado
					if(lastSendDate < DateTime.Now.Date)
					{
                        // se o arquivo foi gerado automaticamente e ainda há mensagens para
                        // corrigir, NÃO deve notificar
                        if (!ValidationUtils.HasErrorOrPendingMessages())
                        {
                            PreValidationIdleProcessEventArgs e = new PreValidationIdleProcessEventArgs(messageValidator);
                            e.StartDate = topMessage.StartDate;
                            e.EndDate = topMessage.EndDate;

                            if (PreValidationNotifySend != null)
                                PreValidationNotifySend(this, e);
                        }
					}
				}
			}
				// se inválido, notificar ao usuário
			else
			{
				// Error events carry only the validator; StartDate and EndDate stay at
				// DateTime.MinValue.
				if(this.PreValidationError != null)
					this.PreValidationError(this, new PreValidationIdleProcessEventArgs(messageValidator));
			}
		}

		#region IIdleProcess Members

		public void DoProcess()
		{
			// tenta não incomodar quando está lançando inventário
			if(Inventory.HasOpenInventory() == true) return;

			TimeSpan timeSinceLastVerification = DateTime.Now - mdtLastVerification;

			// deve efetuar a pré-validação somente quantas vezes permitido no PRE_VALIDATION_INTERVAL
			try
			{
				// The first run always passes, since the last check starts at DateTime.MinValue.
				if(timeSinceLastVerification >= PRE_VALIDATION_INTERVAL)
				{
					DateTime nextStartDate = this.GetNextStartDate();
					// The window spans VALID_DAYS_INTERVAL_TO_SEND + 1 days past the start, e.g. a
					// start of the 1st gives an end of the 7th, a 6-day interval.
					DateTime nextEndDate = nextStartDate.AddDays(VALID_DAYS_INTERVAL_TO_SEND + 1);

					// não validar o dia de hoje, logo, remove
					// 1 dia da data limite
					if(nextEndDate >= DateTime.Now.Date)
						nextEndDate = DateTime.Now.Date.AddDays(-1);

					TopMessage topMessage = this.CreateEmptyTopMessage(nextStartDate, nextEndDate);
					this.PreValidate(topMessage);
				}
			}
			catch(Exception ex)
			{
				MessageProvider.Instance.ShowMessage(MessageIcon.Error, "Erro ao tentar efetuar pré validação em background:\r\n" + ex.Message);
			}
			finally
			{
				// Set in finally so a failed check still waits the full interval, which
				// keeps a failing service from showing an error every run.
				if(timeSinceLastVerification >= PRE_VALIDATION_INTERVAL)
					mdtLastVerification = DateTime.Now;
			}
		}

		#endregion
	}
}
