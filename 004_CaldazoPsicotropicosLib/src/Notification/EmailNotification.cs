using System;
using System.Net.Mail;

namespace Caldazo.Psicotropicos.Lib.Notification
{
	public class EmailNotification : INotification
	{
		private const string DEFAULT_MAIL_FROM = "notifications@mail.example";
		private static string SMTP_HOST { get { return Properties.Settings.Default.PsicoLib_SmtpHost; } }
		private static int SMTP_PORT { get { return Properties.Settings.Default.PsicoLib_SmtpPort; } }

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
			MailAddress to = new MailAddress(mstrEmailTo);
			
			try
			{
				MailMessage message = new MailMessage(from, to);
				message.Subject = mstrSubject;
				message.Body = mstrBody;
				new SmtpClient(SMTP_HOST, SMTP_PORT).Send(message);
			}
			catch(Exception e)
			{
				e.ToString();
			}
		}
	}
}
