/*
 * Tests NotificationSender and the notification classes against mail and maker services. Their
 * folders and port come from the environment variables PSICO_SMTP_DIR, PSICO_SMTP_PORT and
 * PSICO_MAKER_DIR. The sending test points the library's settings at those services by reflection
 * and installs a fresh sender. It queues one notification of each kind, starts the sender's thread
 * and polls until both are reported sent and the idle process has run. It then looks for the
 * written mails. A second test checks how the XML notification's hash treats whitespace.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Caldazo.Psicotropicos.Lib.Notification;
using Xunit;

namespace Tests.Part004
{
    /// <summary>
    /// NotificationSender runs its idle processes and sends its queue: a notification
    /// through the maker's Maintenance.SendMail (stubs/maker_services.py keeps it in its mail
    /// folder), a problem report to the mail stand-in (stubs/smtp_receiver.py).
    /// </summary>
    public class NotificationTests
    {
        /// <summary>
        /// The sender's own thread calls DoProcess while the test thread reads Runs, so the count
        /// goes through Interlocked.
        /// </summary>
        private class CountingIdleProcess : IIdleProcess
        {
            public int Runs;
            public void DoProcess() { Interlocked.Increment(ref Runs); }
        }

        /// <summary>Points one of 004's settings at a stand-in.</summary>
        private static void SetSetting(string name, object value)
        {
            // The library's Settings type is reached by name. The value is written through its
            // string indexer "Item" on the static Default instance, so later reads in the library
            // see it.
            Type settings = typeof(EmailNotification).Assembly.GetType("Caldazo.Psicotropicos.Lib.Properties.Settings");
            object instance = settings.GetProperty("Default").GetValue(null, null);
            settings.GetProperty("Item", new[] { typeof(string) }).SetValue(instance, value, new object[] { name });
        }

        [Fact]
        public void SenderRunsIdleProcessesAndMailsTheQueue()
        {
            string folder = Environment.GetEnvironmentVariable("PSICO_SMTP_DIR");
            Assert.NotNull(folder);
            SetSetting("PsicoLib_Maintenance_Maintenance", Tests.Part006.MakerSupport.Url("/webupdate/maintenance.asmx"));
            SetSetting("PsicoLib_SupportSmtpHost", "localhost");
            SetSetting("PsicoLib_SupportSmtpPort", Convert.ToInt32(Environment.GetEnvironmentVariable("PSICO_SMTP_PORT")));
            // The temporary file becomes the problem report's attachment. Its file name and the
            // Base64 of its UTF-8 text are looked for in the sent mail.
            string attachment = Path.GetTempFileName();
            File.WriteAllText(attachment, "registro de erro");

            // The notification thread runs once per sender, and the main window's tests start the
            // program's own: this test gets a sender of its own.
            typeof(NotificationSender).GetField("mobjInstance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)
                .SetValue(null, Activator.CreateInstance(typeof(NotificationSender), true));
            // Instance now returns the sender created by reflection just above, not one a
            // different test may have started.
            NotificationSender sender = NotificationSender.Instance;
            CountingIdleProcess idle = new CountingIdleProcess();
            int sent = 0;
            // Sended is raised from the sender's thread, so the counter is raised with
            // Interlocked. Two are expected, one per queued notification.
            sender.Sended += delegate { Interlocked.Increment(ref sent); };
            sender.RegisterIdleProcess("contador", idle);
            EmailNotification mail = new EmailNotification("farmacia@example.org");
            mail.Subject = "Aviso";
            mail.Body = "Mensagem enviada " + Guid.NewGuid().ToString("N");
            sender.EnqueueNotification(mail);
            sender.EnqueueNotification(new ProblemNotification("Farmácia", "farmacia@example.org", "Falha ao enviar", attachment));
            sender.Start();
            try
            {
                // Polls at most 100 times, 100 ms apart, which is about ten seconds. The loop
                // stops early once both sends are counted and the idle process has run at least
                // once.
                for (int i = 0; i < 100 && (sent < 2 || idle.Runs == 0); i++)
                    Thread.Sleep(100);
            }
            finally
            {
                // Disposing in finally stops the sender's work even when the wait throws, so no
                // thread outlives the test.
                sender.Dispose();
            }
            Assert.Equal(2, sent);
            Assert.True(idle.Runs > 0);
            Assert.Same(idle, sender.GetIdleProcesss("contador"));

            string makerMail = Path.Combine(Environment.GetEnvironmentVariable("PSICO_MAKER_DIR"), "mail");
            // A file in the maker's mail folder is expected to hold the subject, a line feed and
            // the body. The Guid in the body means only this run's message can match.
            Assert.Contains("Aviso\n" + mail.Body, Directory.GetFiles(makerMail).Select(File.ReadAllText));
            // The problem report is expected as an .eml file addressed to the support mailbox,
            // carrying the attachment's name and its Base64-encoded contents.
            Assert.Contains(Directory.GetFiles(folder, "*.eml").Select(File.ReadAllText), m => m.Contains("X-Envelope-To: <suporte@support.example>")
                && m.Contains(Path.GetFileName(attachment)) && m.Contains(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("registro de erro"))));

            // With the maker's service out of reach the send fails, for the sender to report it.
            SetSetting("PsicoLib_Maintenance_Maintenance", "http://127.0.0.1:1/webupdate/maintenance.asmx");
            // Port 1 on the loopback address is expected to refuse the connection. Send lets the
            // WebException out rather than swallowing it.
            Assert.ThrowsAny<System.Net.WebException>(() => mail.Send());
        }

        [Fact]
        public void MessageHashIgnoresLineBreaksAndTabs()
        {
            // The same XML with and without CR, LF and tab characters must hash alike, while
            // changing the value 1 to 2 must change the hash.
            string hash = new XmlNotification("a@b", "x", "<m>\r\n\t<c>1</c>\r\n</m>").Hash;
            Assert.Equal(new XmlNotification("a@b", "x", "<m><c>1</c></m>").Hash, hash);
            Assert.Equal(32, hash.Length);
            Assert.NotEqual(new XmlNotification("a@b", "x", "<m><c>2</c></m>").Hash, hash);
        }
    }
}
