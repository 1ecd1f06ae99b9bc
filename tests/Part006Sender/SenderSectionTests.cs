using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Notification;
using Tests.Part006Start;
using WinApp.IdleProcesses;
using WinApp.Sections;
using WinApp.Singleton;
using Xunit;

namespace Tests.Part006Sender
{
    /// <summary>
    /// Sending and saving periods through the sender section (Envio das Movimentações)
    /// against the agency stand-in.
    /// </summary>
    public class SenderSectionTests
    {
        /// <summary>The section as the main window makes it, over a drugstore with a confirmed inventory (05/01/2024) and a sale of lot L100.</summary>
        private static SenderSectionControl Section()
        {
            CurrentDrugstore.Instance.IsFormFilled = true;
            Inventory inventory = new Inventory();
            inventory.InventoryDate = new DateTime(2024, 1, 5);
            inventory.Confirmed = 1;
            inventory.Insert();
            SenderSupport.SaleOfL100(2);
            // the section listens to the idle validation; here it waits out its interval, so the
            // notification thread only sends
            ValidationIdleProcess validation = new ValidationIdleProcess(CurrentDrugstore.Instance);
            typeof(ValidationIdleProcess).GetField("mdtLastVerification", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(validation, DateTime.Now);
            NotificationSender.Instance.RegisterIdleProcess("Validation", validation);
            SenderSectionControl section = new SenderSectionControl();
            Tests.Part003.TalnoZaSupport.Host(section);
            return section;
        }

        /// <summary>Starts the notification thread; it starts once per process, so no other test may have run it.</summary>
        private static void StartNotifications()
        {
            FieldInfo thread = typeof(NotificationSender).GetField("mobjNotifProcThread", BindingFlags.Instance | BindingFlags.NonPublic);
            if (((System.Threading.Thread)thread.GetValue(NotificationSender.Instance)).ThreadState != System.Threading.ThreadState.Unstarted)
                throw new InvalidOperationException("the notification thread already ran");
            NotificationSender.Instance.Start();
        }

        private static void Click(Control parent, string link)
        {
            LinkLabel label = (LinkLabel)parent.Controls.Find(link, true).Single();
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(label, new object[] { new LinkLabelLinkClickedEventArgs(label.Links[0]) });
        }

        /// <summary>Answers a message box with the button of that result.</summary>
        private static Action<Form> Answer(DialogResult answer)
        {
            return f => f.DialogResult = answer;
        }

        private static Action<Form> Period(DateTime start, DateTime end)
        {
            return f =>
            {
                Assert.IsType<DlgDateSelection>(f);
                Assert.Equal(start, ((DlgDateSelection)f).StartDate);
                ((DlgDateSelection)f).EndDate = end;
                ModalScript.Find<Button>(f, "btOk").PerformClick();
            };
        }

        private static IEnumerable<Control> Descendants(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in Descendants(c))
                    yield return d;
            }
        }

        [Fact]
        public void SendsAPeriodToTheAgency()
        {
            // The notification thread runs once per sender: this test gets a sender of its own.
            typeof(NotificationSender).GetField("mobjInstance", BindingFlags.Static | BindingFlags.NonPublic)
                .SetValue(null, Activator.CreateInstance(typeof(NotificationSender), true));
            using (SenderSupport.Setup())
            try
            {
                // A send the agency takes copies the database of the program's folder aside (NetBackupProvider).
                string database = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PSICOTROPICOS2.FDB");
                if (!File.Exists(database))
                    File.WriteAllText(database, "banco de dados");
                SenderSectionControl section = Section();
                string response = null;
                DlgSendMessage.SendingStates state = DlgSendMessage.SendingStates.Sending;
                ModalScript.Run(() => Click(section, "lnkSendMessage"),
                    Answer(DialogResult.Yes),                       // send the last movements?
                    Period(new DateTime(2024, 2, 1), new DateTime(2024, 2, 7)),   // after the agency's last period
                    Answer(DialogResult.Yes),                       // pre-validate now? (closes itself when clean)
                    ModalScript.Until(f => f is DlgSendMessage),
                    f => StartNotifications(),                      // the queued file goes now
                    ModalScript.Until(f => ((DlgSendMessage)f).CloseEnabled),
                    f => { state = ((DlgSendMessage)f).SendingState; response = ((DlgSendMessage)f).Response; f.Close(); });

                Assert.Contains("Arquivo recebido com sucesso", response);
                Assert.Equal(DlgSendMessage.SendingStates.Sucess, state);
                TopMessage sent = TopMessage.SelectAll().Single();
                Assert.Equal(new DateTime(2024, 2, 1), sent.StartDate);
                Assert.Equal(new DateTime(2024, 2, 7), sent.EndDate);
                Assert.True(sent.HasSuccess);
                Assert.Equal(new XmlNotification(SenderSupport.Email, SenderSupport.Password, Encoding.UTF8.GetString(sent.XMLFile)).Hash, sent.Hash);
                Assert.Equal(ValidationUtils.MessageStates.Sended, ValidationUtils.GetMessageState(sent));
                Assert.NotEmpty(ViewSellMedicine.SelectByMessage(sent));
            }
            finally
            {
                NotificationSender.Instance.Dispose();
            }
        }

        [Fact]
        public void SavesAPeriodToAFileAndCancelsIt()
        {
            using (SenderSupport.Setup())
            {
                SenderSectionControl section = Section();
                string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
                ModalScript.Run(() => Click(section, "lnkSaveXml"),
                    Answer(DialogResult.Yes),                       // saved movements can't be sent by the program
                    Period(new DateTime(2024, 1, 6), new DateTime(2024, 2, 7)),   // after the inventory (no agency asked)
                    f =>
                    {
                        // Mono's save dialog: the file name box, then its Save button
                        Descendants(f).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.Text == "").Text = file;
                        Descendants(f).OfType<Button>().First(b => b.Text == "Save").PerformClick();
                    },
                    Answer(DialogResult.OK));                       // saved

                Assert.Contains("<dataInicio>2024-01-06</dataInicio>", File.ReadAllText(file));
                TopMessage saved = TopMessage.SelectAll().Single();
                Assert.Equal(ValidationUtils.MessageStates.Saved, ValidationUtils.GetMessageState(saved));

                // cancel it: the row goes
                ListView list = (ListView)section.Controls.Find("dlvMessages", true).Single();
                list.Items[0].Selected = true;
                ModalScript.Run(() => ((ToolStrip)section.Controls.Find("toolStrip1", true).Single()).Items["tlbtRemove"].PerformClick(),
                    Answer(DialogResult.Yes));
                Assert.Empty(TopMessage.SelectAll());
                Assert.Equal(0, list.Items.Count);
            }
        }
    }
}
