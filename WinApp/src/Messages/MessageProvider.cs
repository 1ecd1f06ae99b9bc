using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace WinApp.Messages
{
	/// <summary>
	/// Shows messages to the user from any thread (the idle processes call it from the
	/// notification thread) and keeps each one shown, so the system messages can be listed later.
	/// </summary>
	public class MessageProvider
	{
		/// <summary>
		/// A message shown to the user.
		/// </summary>
		public class UserMessage
		{
			private DateTime mdtDate;
			private MessageIcon menIcon;
			private string mstrText;

			public UserMessage(DateTime date, MessageIcon icon, string text)
			{
				mdtDate = date;
				menIcon = icon;
				mstrText = text;
			}

			public DateTime Date { get { return mdtDate; } }
			public MessageIcon Icon { get { return menIcon; } }
			public string Text { get { return mstrText; } }
		}

		private static MessageProvider gobjInstance = new MessageProvider();

		public static MessageProvider Instance
		{
			get { return gobjInstance; }
		}

		private List<UserMessage> mobjMessages = new List<UserMessage>();

		private delegate void ShowHandler(UserMessage message);

		/// <summary>
		/// The messages shown so far, oldest first.
		/// </summary>
		public UserMessage[] Messages
		{
			get
			{
				lock (mobjMessages)
					return mobjMessages.ToArray();
			}
		}

		/// <summary>
		/// Keeps the message and shows it on the UI thread of the program's first open form.
		/// With no form open (no UI yet, or closing) the message is only kept.
		/// </summary>
		public void ShowMessage(MessageIcon icon, string message)
		{
			UserMessage userMessage = new UserMessage(DateTime.Now, icon, message);
			lock (mobjMessages)
				mobjMessages.Add(userMessage);

			Form owner = null;
			try
			{
				if (Application.OpenForms.Count > 0)
					owner = Application.OpenForms[0];
			}
			catch (InvalidOperationException)
			{
			}

			if ((owner == null) || owner.IsDisposed || !owner.IsHandleCreated)
				return;

			try
			{
				// BeginInvoke, so a background caller is not held until the user closes the box.
				owner.BeginInvoke(new ShowHandler(Show), new object[] { userMessage });
			}
			catch (InvalidOperationException)
			{
			}
		}

		private void Show(UserMessage message)
		{
			MessageBoxIcon boxIcon = MessageBoxIcon.Information;
			switch (message.Icon)
			{
				case MessageIcon.Warning:
					boxIcon = MessageBoxIcon.Warning;
					break;
				case MessageIcon.Error:
					boxIcon = MessageBoxIcon.Error;
					break;
			}
			Form owner = (Application.OpenForms.Count > 0) ? Application.OpenForms[0] : null;
			MessageBox.Show(owner, message.Text, Application.ProductName, MessageBoxButtons.OK, boxIcon);
		}
	}
}
