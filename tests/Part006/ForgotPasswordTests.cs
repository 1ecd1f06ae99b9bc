/*
 * Shows the WinApp login dialog, found by name through reflection, with CurrentDrugstore holding
 * an employee e-mail and a unique password. The test clicks the forgot-password link, then checks
 * the message box text and the mail file written under PSICO_MAKER_DIR/mail. Set-up registers
 * TalnoZa support, creates the database, and points the maintenance web-service setting at the
 * services on PSICO_MAKER_PORT.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WinApp.Singleton;
using Xunit;

namespace Tests.Part006
{
    /// <summary>
    /// The login's "forgot password" mails the stored password through Maintenance.SendMail
    /// to the maker's services stand-in.
    /// </summary>
    public class ForgotPasswordTests
    {
        [Fact]
        public void ForgotPasswordSendsTheStoredPassword()
        {
            Tests.Part003.TalnoZaSupport.Register();
            Tests.Part006Start.StartDatabase.Create();
            // Only the in-memory settings value changes, so the change lasts for this process
            // only.
            MakerSupport.SetSetting(typeof(Caldazo.Psicotropicos.Lib.Maintenance.Maintenance).Assembly,
                "Caldazo.Psicotropicos.Lib.Properties.Settings", "PsicoLib_Maintenance_Maintenance", MakerSupport.Url("/webupdate/maintenance.asmx"));
            // A unique password lets Single below find exactly this run's mail among any other
            // files in the folder.
            string password = "senha-" + Guid.NewGuid().ToString("N");
            CurrentDrugstore.Instance.EmployeeEmail = "farmaceutico@example.com";
            CurrentDrugstore.Instance.EmployeePassword = password;

            Type loginType = typeof(CurrentDrugstore).Assembly.GetType("WinApp.Security.DlgLogin");
            Type providerType = typeof(CurrentDrugstore).Assembly.GetType("WinApp.Security.LoginInfoProvider");
            // BoxCloser closes the boxes the click shows and keeps their text.
            using (MakerSupport.BoxCloser boxes = new MakerSupport.BoxCloser())
            using (Form login = (Form)Activator.CreateInstance(loginType))
            {
                // LoginProvider is non-public; the provider is built over
                // CurrentDrugstore.Instance, so the dialog sees the e-mail and password set above.
                loginType.GetProperty("LoginProvider", BindingFlags.Instance | BindingFlags.NonPublic)
                    .SetValue(login, Activator.CreateInstance(providerType, CurrentDrugstore.Instance));
                login.Show();
                // Processing pending messages lets the shown dialog finish loading before the
                // click.
                Application.DoEvents();
                // The link's click, as LinkLabel raises it.
                LinkLabel link = (LinkLabel)login.Controls.Find("lnkForgotPassword", true).Single();
                // OnLinkClicked is protected. When the label has no links, a new Link still gives
                // the event arguments a link to carry.
                typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links.Count > 0 ? link.Links[0] : new LinkLabel.Link()) });
                // A message box blocks inside the click, so Invoke returns only after the
                // BoxCloser timer has closed the box and kept its text.
                Assert.Contains("farmaceutico@example.com", boxes.Texts.ToString() + " ");
            }
            string mailDir = Path.Combine(Environment.GetEnvironmentVariable("PSICO_MAKER_DIR"), "mail");
            // Single throws when no file, or more than one file, contains the password.
            string mail = Directory.GetFiles(mailDir).Select(File.ReadAllText).Single(m => m.Contains(password));
            Assert.StartsWith("Caldazo Psicotrópicos SNGPC - Esqueci minha senha", mail);
            Assert.Contains("farmaceutico@example.com", mail);
        }
    }
}
