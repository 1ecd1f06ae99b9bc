using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Tests.Part006Start;
using WinApp.IdleProcesses;
using WinApp.Notifications;
using WinApp.Sections;
using WinApp.Singleton;
using Xunit;

namespace Tests.Part006Sender
{
    /// <summary>
    /// The pre-validation of the next period (the menu's
    /// diagnostic dialog and the idle process) and the idle validation of sent files, against the
    /// agency stand-in (stubs/anvisa_server.py with stubs/anvisa_data.json: its last accepted
    /// period ends on 31/01/2024; lot L100 of register 1057301230011 has 28 units left there).
    /// </summary>
    public class ValidationTests
    {
        /// <summary>
        /// The dialog lists the shortage for the sold lot and ends with Cancel, because ModalScript
        /// closes it once its steps are used up.
        /// </summary>
        [Fact]
        public void DiagnosticOfAPeriodWithTooBigASaleListsTheError()
        {
            using (SenderSupport.Setup())
            {
                // Forty units is more than the 28 left for the lot, so exactly one shortage error
                // is expected.
                SenderSupport.SaleOfL100(40);
                TopMessage period = new TopMessage();
                // The period begins the day after the last accepted period ends and runs for seven
                // days.
                period.StartDate = new DateTime(2024, 2, 1);
                period.EndDate = new DateTime(2024, 2, 7);

                DialogResult result = DialogResult.None;
                string[] errors = null;
                using (DlgDiagnosticStatus dialog = new DlgDiagnosticStatus())
                {
                    dialog.Message = period;
                    // The Until step keeps the queue waiting tick after tick until lstErrors is
                    // shown, so the error list is copied only once the check has filled it.
                    ModalScript.Run(() => result = dialog.ShowDialog(),
                        ModalScript.Until(f => ModalScript.Find<ListBox>(f, "lstErrors").Visible),
                        f => errors = ModalScript.Find<ListBox>(f, "lstErrors").Items.Cast<string>().ToArray());
                }

                // A modal form closed with no DialogResult set returns Cancel.
                Assert.Equal(DialogResult.Cancel, result);
                Assert.Single(errors);
                Assert.Contains("L100", errors[0]);
                Assert.Contains("não possui quantidade suficiente (28)", errors[0]);
            }
        }

        [Fact]
        public void IdlePreValidationOfACleanPeriodSuggestsSendingIt()
        {
            using (SenderSupport.Setup())
            {
                // Two units fit within the 28 left, so the period should raise no errors.
                SenderSupport.SaleOfL100(2);
                // the last period sent, accepted, so sending is suggested (the program sends at most once a day)
                TopMessage last = SenderSupport.SentMessage("CF441A612241EB6E312DFCC67591BF05", new DateTime(2024, 1, 6), new DateTime(2024, 1, 31));
                // Both flags are saved with Update so that the idle process, which reads from the
                // database, sees the last period as accepted.
                last.Validated = true;
                last.Accepted = true;
                last.Update();

                PreValidationIdleProcess process = new PreValidationIdleProcess();
                List<PreValidationIdleProcess.PreValidationIdleProcessEventArgs> suggested = new List<PreValidationIdleProcess.PreValidationIdleProcessEventArgs>();
                List<PreValidationIdleProcess.PreValidationIdleProcessEventArgs> failed = new List<PreValidationIdleProcess.PreValidationIdleProcessEventArgs>();
                process.PreValidationNotifySend += (s, e) => suggested.Add(e);
                process.PreValidationError += (s, e) => failed.Add(e);
                // A single pass is expected to raise exactly one send suggestion and no error
                // event.
                process.DoProcess();

                Assert.Empty(failed);
                Assert.Single(suggested);
                // The suggested period follows the accepted one: it starts the next day and spans
                // seven days.
                Assert.Equal(new DateTime(2024, 2, 1), suggested[0].StartDate);
                Assert.Equal(new DateTime(2024, 2, 7), suggested[0].EndDate);
                Assert.Empty(suggested[0].Validator.Errors);

                // a call within the interval is skipped, and the next check still comes once it has passed
                FieldInfo lastCheck = typeof(PreValidationIdleProcess).GetField("mdtLastVerification", BindingFlags.Instance | BindingFlags.NonPublic);
                // mdtLastVerification is private, so it is set through reflection to ten minutes
                // ago.
                lastCheck.SetValue(process, DateTime.Now.AddMinutes(-10));
                process.DoProcess();
                // The stamp is read back and moved six more minutes into the past. If the previous
                // call left it unchanged, it is now sixteen minutes old.
                lastCheck.SetValue(process, ((DateTime)lastCheck.GetValue(process)).AddMinutes(-6));
                process.DoProcess();
                Assert.Equal(2, suggested.Count);
            }
        }

        [Fact]
        public void IdleValidationRaisesAcceptedAndNotAcceptedNotices()
        {
            using (SenderSupport.Setup())
            {
                // the two files the stand-in holds: the first accepted, the second refused (its period overlaps)
                SenderSupport.SentMessage("CF441A612241EB6E312DFCC67591BF05", new DateTime(2024, 1, 6), new DateTime(2024, 1, 31));
                SenderSupport.SentMessage("B5D537D80E951354781E0C5B8F5DFA24", new DateTime(2024, 1, 20), new DateTime(2024, 2, 2));

                // The process is given the process-wide drugstore.
                ValidationIdleProcess process = new ValidationIdleProcess(CurrentDrugstore.Instance);
                List<TopMessage> validated = new List<TopMessage>();
                process.OnValidate += m => validated.Add(m);
                // The pass raises OnValidate once for each message it settles, so both files are
                // expected here.
                process.DoProcess();

                Assert.Equal(2, validated.Count);
                TopMessage accepted = validated.Single(m => m.Accepted);
                TopMessage refused = validated.Single(m => !m.Accepted);
                Assert.Equal(new DateTime(2024, 2, 3), accepted.SendDate);
                Assert.Equal(new DateTime(2024, 2, 4), refused.SendDate);
                // ValidationResponse holds raw bytes, so it is decoded as UTF-8 before the refusal
                // text is searched.
                Assert.Contains("já foi aceito em outro arquivo", System.Text.Encoding.UTF8.GetString(refused.ValidationResponse));

                // the refused file's errors, as the sender section lists them
                ValidationErrorControl errorsControl = new ValidationErrorControl();
                // The control takes a DataRow. The ID filter picks the refused message's row from
                // the grid's table.
                errorsControl.Row = TopMessage.SelectAllToGridView().Tables[0].Select("ID = " + refused.Id)[0];
                Assert.Equal(1, errorsControl.ErrorsCount);
                Assert.Contains(AllText(errorsControl), t => t.Contains("já foi aceito em outro arquivo"));

                // the notices the main window shows for them
                using (PopupAccepted popup = new PopupAccepted())
                {
                    // The popup is expected to show the date as dd/MM/yyyy in quotes.
                    popup.MovimentationDate = accepted.SendDate;
                    popup.Show();
                    Assert.Contains(AllText(popup), t => t.Contains("'03/02/2024'") && t.Contains("aceitas"));
                }
                bool jumped = false;
                // There is no using block here, because the link click is expected to dispose the
                // popup itself (see the check below).
                PopupNotAccepted notAccepted = new PopupNotAccepted();
                notAccepted.MovimentationDate = refused.SendDate;
                notAccepted.ViewMovimentationsCallback = delegate { jumped = true; };
                notAccepted.Show();
                // Pending window messages are handled before the popup's texts are read.
                Application.DoEvents();
                Assert.Contains(AllText(notAccepted), t => t.Contains("'04/02/2024'") && t.Contains("não foram aceitas"));
                LinkLabel link = notAccepted.Controls.Find("lnkViewMovimentations", true).OfType<LinkLabel>().Single();
                // OnLinkClicked is protected, so it is invoked through reflection with the first
                // link. This stands in for a mouse click.
                typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
                Assert.True(jumped);
                // The click must both run the callback and close the popup.
                Assert.True(notAccepted.IsDisposed);

                // the refused file, listed as accepted later, is upgraded and keeps the file stored for it
                byte[] stored = new TopMessage(refused.Id).XMLFile;
                bool changed = false;
                // The listing marks the refused file's hash as validated and accepted. The ref
                // flag reports whether any stored row changed.
                ValidationIdleProcess.ImportSendMessages(new[] { new WinApp.Anvisa.WebAnvisa.MessageValidation { Hash = refused.Hash, HasValidated = true, HasAccepted = true } }, ref changed);
                TopMessage upgraded = new TopMessage(refused.Id);
                Assert.True(changed && upgraded.Accepted);
                // Upgrading the row must leave the XML bytes stored for it untouched.
                Assert.Equal(stored, upgraded.XMLFile);
            }
        }

        [Fact]
        public void ValidationErrorsGetTheSuggestionThatMatches()
        {
            // This test uses no SenderSupport scope. It registers the TalnoZa support, builds the
            // start database and registers only the suggestion that matches the second error line.
            Tests.Part003.TalnoZaSupport.Register();
            Tests.Part006Start.StartDatabase.Create();
            WinApp.Sections.Suggestions.SuggestionsManager.Instance.RegisterSuggestion(new WinApp.Sections.Suggestions.Suggestions.InsumoQuantidadeVendida());
            TopMessage message = SenderSupport.SentMessage("B5D537D80E951354781E0C5B8F5DFA24", new DateTime(2024, 1, 20), new DateTime(2024, 2, 2));
            message.Validated = true;
            // The two errors are separated by CRLF, and the control is expected to count each line
            // as one error.
            message.ValidationResponse = System.Text.Encoding.UTF8.GetBytes("CPF do transmissor inválido.\r\nA quantidade vendida do insumo Diazepam é maior que o estoque do lote Q1.");
            message.Update();

            ValidationErrorControl control = new ValidationErrorControl();
            control.Row = TopMessage.SelectAllToGridView().Tables[0].Rows[0];

            Assert.Equal(2, control.ErrorsCount);
            string[] shown = AllText(control).Where(t => t.Length > 0).ToArray();
            // Three texts are shown: both error lines, plus one suggestion for the insumo error
            // only.
            Assert.Equal(3, shown.Length);
            Assert.StartsWith("CPF do transmissor", shown[0]);
            Assert.StartsWith("A quantidade vendida do insumo", shown[1]);
            Assert.StartsWith("Sugestão:", shown[2]);
            // Clearing the row resets the error count to zero.
            control.Row = null;
            Assert.Equal(0, control.ErrorsCount);
        }

        /// <summary>
        /// AllText walks the controls depth first, yielding each child's text before its
        /// descendants' texts. The StartsWith checks depend on this Controls order.
        /// </summary>
        private static IEnumerable<string> AllText(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c.Text;
                foreach (string t in AllText(c))
                    yield return t;
            }
        }
    }
}
