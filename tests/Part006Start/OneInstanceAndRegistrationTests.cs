/*
 * Tests start-up guards. OneProgramInstance refuses a second holder of the same name until the
 * first is disposed. Registration, manual or automatic, is refused by a local licence server, and
 * the outcome then depends on the trial days left, counted from a start stored in the registry.
 * SetSetting points the program's registration setting at that server's port.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using WinApp;
using WinApp.Registro.Base;
using WinApp.Registro.Especializacao;
using WinApp.Singleton;
using Xunit;

namespace Tests.Part006Start
{
    public class OneInstanceAndRegistrationTests
    {
        /// <summary>
        /// Sets a WinApp setting through the Settings type's string indexer, reached by reflection
        /// on its Default instance.
        /// </summary>
        private static void SetSetting(string name, object value)
        {
            Type settings = typeof(ValidacaoDigita).Assembly.GetType("WinApp.Properties.Settings");
            object instance = settings.GetProperty("Default").GetValue(null, null);
            settings.GetProperty("Item", new[] { typeof(string) }).SetValue(instance, value, new object[] { name });
        }

        [Fact]
        public void SecondInstanceIsRefusedUntilTheFirstEnds()
        {
            // A copy running elsewhere is modelled by another thread: Mono shares a named mutex
            // between threads of one process, not between processes.
            Exception second = null;
            // The first instance is held for the whole block, so the thread's attempt is made
            // while the name is taken.
            using (new OneProgramInstance("test-start"))
            {
                Thread t = new Thread(() =>
                {
                    try { new OneProgramInstance("test-start").Dispose(); }
                    catch (Exception ex) { second = ex; }
                });
                t.Start();
                // Join makes sure the second attempt's outcome is recorded before the first
                // instance is disposed.
                t.Join();
            }
            Assert.IsType<OneProgramInstanceException>(second);

            Exception after = null;
            Thread again = new Thread(() =>
            {
                try { new OneProgramInstance("test-start").Dispose(); }
                catch (Exception ex) { after = ex; }
            });
            again.Start();
            again.Join();
            Assert.Null(after);
        }

        [Fact]
        public void ManualRegistrationIsRefusedByTheLicenceServer()
        {
            StartDatabase.Create();
            string folder = Environment.GetEnvironmentVariable("PSICO_LICENCE_DIR");
            Assert.NotNull(folder);
            SetSetting("WinApp_Registro_Servidor", "http://127.0.0.1:" + Environment.GetEnvironmentVariable("PSICO_LICENCE_PORT") + "/registro");
            CurrentDrugstore.Instance.CompanyCNPJ = "11.222.333/0001-81";
            // The server writes each request into this folder, so exactly one new file is
            // expected.
            int before = Directory.GetFiles(folder).Length;

            bool registered = true;
            string trialText = null;
            // The first step closes the refusal box. The second reads the trial message and then
            // closes that window.
            var seen = ModalScript.Run(() => registered = ValidacaoDigita.Instance.ValidacaoManual(),
                box => box.Close(),
                trial => { trialText = ModalScript.Find<Label>(trial, "lblMensagem").Text; trial.Close(); });

            Assert.False(registered);
            Assert.Equal(before + 1, Directory.GetFiles(folder).Length);
            // The newest request is taken as the last file in name order.
            string request = File.ReadAllText(Directory.GetFiles(folder).OrderBy(f => f).Last());
            Assert.Contains("cnpj=11.222.333/0001-81", request);
            // the refusal, then the trial days left
            Assert.Equal(2, seen.Count);
            Assert.IsType<fRegistre>(seen[1]);
            Assert.StartsWith("Faltam " + ValidacaoDigita.Instance.DiasRestantes + " dias", trialText);
        }

        [Fact]
        public void AutomaticRegistrationRefusedStillRunsInTheTrialButNotAfterIt()
        {
            StartDatabase.Create();
            SetSetting("WinApp_Registro_Servidor", "http://127.0.0.1:" + Environment.GetEnvironmentVariable("PSICO_LICENCE_PORT") + "/registro");
            Microsoft.Win32.RegistryKey key = WinApp.RegistryData.AppRegistry.Instance.UserKey.CreateSubKey("Registro");
            try
            {
                // The trial start is stored as a Ticks string three days back, so DIAS_AVALIACAO −
                // 3 days remain and start-up is still allowed despite the refusal.
                key.SetValue("InicioAvaliacao", DateTime.Today.AddDays(-3).Ticks.ToString());
                Assert.Equal(ValidacaoDigita.DIAS_AVALIACAO - 3, ValidacaoDigita.Instance.DiasRestantes);
                Assert.True(ValidacaoDigita.Instance.ValidacaoAutomatica());

                // A start DIAS_AVALIACAO days back leaves no trial days, so start-up is refused.
                // The single window shown is closed by ModalScript, since there are no steps.
                key.SetValue("InicioAvaliacao", DateTime.Today.AddDays(-ValidacaoDigita.DIAS_AVALIACAO).Ticks.ToString());
                bool passed = true;
                var seen = ModalScript.Run(() => passed = ValidacaoDigita.Instance.ValidacaoAutomatica());
                Assert.False(passed);
                Assert.Single(seen);
            }
            finally
            {
                // With false, DeleteValue does not throw when the value is already absent.
                key.DeleteValue("InicioAvaliacao", false);
            }
        }
    }
}
