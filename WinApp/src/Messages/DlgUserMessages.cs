/*
 * When the dialog is built, it fills a detail list from a snapshot of MessageProvider's messages,
 * one row per message with its time, a Portuguese type name and its text. Messages shown after the
 * dialog opens are not added.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WinApp.Messages
{
	/// <summary>
	/// Manutenção › Mensagens de Sistema: the messages MessageProvider showed in this run, newest
	/// first.
	/// </summary>
	public class DlgUserMessages : Form
	{
		private ListView lvwMessages;
		private Button btnClose;

		public DlgUserMessages()
		{
			this.lvwMessages = new ListView();
			this.btnClose = new Button();

			this.lvwMessages.Name = "lvwMessages";
			this.lvwMessages.View = View.Details;
			this.lvwMessages.FullRowSelect = true;
			this.lvwMessages.SetBounds(12, 12, 560, 300);
			// Anchored on all four sides, so the list grows with the resizable window while the
			// Close button stays in the lower right corner.
			this.lvwMessages.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.lvwMessages.Columns.Add("Data", 120);
			this.lvwMessages.Columns.Add("Tipo", 80);
			this.lvwMessages.Columns.Add("Mensagem", 350);
			this.btnClose.Text = "Fechar";
			this.btnClose.SetBounds(497, 320, 75, 23);
			this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnClose.DialogResult = DialogResult.OK;

			this.AcceptButton = this.btnClose;
			this.CancelButton = this.btnClose;
			this.ClientSize = new Size(584, 355);
			this.Controls.Add(this.lvwMessages);
			this.Controls.Add(this.btnClose);
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Mensagens de Sistema";

			MessageProvider.UserMessage[] messages = MessageProvider.Instance.Messages;
			// Messages are kept oldest first, so walking the array backward puts the newest at the
			// top.
			for (int i = messages.Length - 1; i >= 0; i--)
			{
				ListViewItem item = new ListViewItem(messages[i].Date.ToString("dd/MM/yyyy HH:mm:ss"));
				item.SubItems.Add(IconText(messages[i].Icon));
				item.SubItems.Add(messages[i].Text);
				this.lvwMessages.Items.Add(item);
			}
		}

		private static string IconText(MessageIcon icon)
		{
			switch (icon)
			{
				case MessageIcon.Warning:
					return "Aviso";
				case MessageIcon.Error:
					return "Erro";
				// Any icon that is neither Warning nor Error, Information included, is shown as
				// "Informação".
				default:
					return "Informação";
			}
		}
	}
}
