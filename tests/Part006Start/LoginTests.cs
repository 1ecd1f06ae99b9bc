/*
 * Checks the start-up login: Program.Login shows one dialog that stays open after a wrong password
 * and shows the refusal message, accepts the right password, and returns false when cancelled.
 */
using System.Windows.Forms;
using TalnoZa;
using TalnoZa.Messages;
using WinApp;
using WinApp.Singleton;
using Xunit;

namespace Tests.Part006Start
{
    public class LoginTests
    {
        [Fact]
        public void WrongPasswordIsRefusedWithItsMessageAndTheRightOneEnters()
        {
            Tests.Part003.TalnoZaSupport.Register();
            StartDatabase.Create();
            CurrentDrugstore.Instance.EmployeeEmail = "rt@farmacia.test";
            CurrentDrugstore.Instance.EmployeePassword = "segredo";

            string message = null;
            bool entered = false;
            // Each step acts on the dialog that is open at the time.
            var seen = ModalScript.Run(() => entered = Program.Login(),
                dlg =>
                {
                    // The email is typed in different case from the stored one. Because it is
                    // never changed, the later success shows that the match ignores case.
                    ModalScript.Find<HyperTextBox>(dlg, "htbEmail").Text = "RT@farmacia.test";
                    ModalScript.Find<TextBox>(dlg, "txtPassword").Text = "errada";
                    ModalScript.Find<Button>(dlg, "btOK").PerformClick();
                },
                dlg =>
                {
                    message = ModalScript.Find<MessageControl>(dlg, "msgControl").Message;
                    ModalScript.Find<TextBox>(dlg, "txtPassword").Text = "segredo";
                    ModalScript.Find<Button>(dlg, "btOK").PerformClick();
                });

            Assert.Equal("Senha inválida ou email incorreto.", message);
            Assert.True(entered);
            // Only one dialog was seen, so the failed attempt kept the same window instead of
            // opening a new one.
            Assert.Single(seen);

            // Cancelar leaves the program.
            ModalScript.Run(() => entered = Program.Login(), dlg => ModalScript.Find<Button>(dlg, "btCancel").PerformClick());
            Assert.False(entered);
        }
    }
}
