/*
 * Holds an email notification whose recipient comes from the constructor and whose subject and
 * body are set through properties; Send passes only the subject and body to Maintenance.SendMail
 * and rethrows any exception to the caller.
 */
using System;
using System.Net.Mail;

namespace Caldazo.Psicotropicos.Lib.Notification
{
	public class EmailNotification : INotification
	{
		private const string DEFAULT_MAIL_FROM = "notifications@mail.example";
		private const string SMTP_HOST = "smtp.mail.example";
		private const int SMTP_PORT = 25;

		private string mstrBody;
		private string mstrSubject;
		private string mstrEmailTo;

		public string Body
		{
			get { return mstrBody; }
			set { mstrBody = value; }
		}

		public string Subject
		{
			get { return mstrSubject; }
			set { mstrSubject = value; }
		}

		public EmailNotification(string emailTo)
		{
			mstrEmailTo = emailTo;
		}

		public void Send()
		{
			MailAddress from = new MailAddress("info@vendor.example");
			// The MailAddress constructor throws on a null, empty or malformed recipient, so a bad
			// address fails here before any send is attempted.
			MailAddress to = new MailAddress(mstrEmailTo);
			
			try
			{
				Lib.Maintenance.Maintenance maintenance = new Lib.Maintenance.Maintenance();
				maintenance.SendMail(mstrSubject, mstrBody);	
			}
			catch(Exception)
			{
				// NotificationSender reports the failure (ExceptionOnSend) instead of Sended.
				throw;
			}
		}
	}
}
