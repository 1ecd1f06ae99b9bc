using System;
using System.Data;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using System.Reflection;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Tests.Part004;
using WinApp.Update;
using Xunit;

namespace Tests.Part006
{
    /// <summary>
    /// Manutenção › Verificar Atualizações and the catalogue update, against the
    /// maker's services stand-in.
    /// </summary>
    public class UpdateTests
    {
        private static string PackageFolder()
        {
            string folder = Path.Combine(Environment.GetEnvironmentVariable("PSICO_MAKER_PACKAGES"), "WinApp");
            // Leftover packages from an earlier run are removed, so only what the test writes is
            // offered.
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            MakerSupport.SetWinAppSetting("WinApp_Update_Updater", MakerSupport.Url("/webupdate/updater.asmx"));
            return folder;
        }

        [Fact]
        public void NewerVersionIsFetchedAndHandedToTheUpdateClient()
        {
            string folder = PackageFolder();
            // A fresh file name per run, so an installed file from another run cannot make the
            // test pass.
            string name = "leiame-" + Guid.NewGuid().ToString("N") + ".txt";
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(Path.Combine(folder, "99.1.0.0.zip"))))
            {
                // Two entries with the same text; the second is listed in ignore.txt and must not
                // reach the program folder.
                foreach (string entry in new[] { name, "ignorado-" + name })
                {
                    zip.PutNextEntry(new ZipEntry(entry));
                    byte[] data = System.Text.Encoding.UTF8.GetBytes("nova versão");
                    zip.Write(data, 0, data.Length);
                }
            }
            File.WriteAllText(Path.Combine(folder, "99.1.0.0.unconditional"), "");
            // Names the second entry, one per line, as a file the installer leaves out.
            File.WriteAllText(Path.Combine(folder, "ignore.txt"), "ignorado-" + name + "\n");
            string installed = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
            // The using wraps the whole try, so the finally cleanup runs before the box closer
            // stops.
            using (MakerSupport.BoxCloser boxes = new MakerSupport.BoxCloser())
            try
            {
                // On failure the texts of the boxes shown are the assertion message.
                Assert.True(UpdateVerifier.VerifyUpdate(), boxes.Texts.ToString());
                // The install finishes after VerifyUpdate returns, so the message loop is pumped
                // for up to 60 s until the file appears.
                Assert.True(MakerSupport.PumpUntil(() => File.Exists(installed), 60));
                Assert.Equal("nova versão", File.ReadAllText(installed));
                Assert.False(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ignorado-" + name)));
            }
            finally
            {
                File.Delete(installed);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void WithoutNewerVersionItSaysSo()
        {
            string folder = PackageFolder();
            // Only a package numbered below the running version exists, so no update is expected.
            File.WriteAllText(Path.Combine(folder, "0.9.0.0.zip"), "");
            using (MakerSupport.BoxCloser boxes = new MakerSupport.BoxCloser())
            {
                Assert.False(UpdateVerifier.VerifyUpdate());
                Assert.Contains("Não há atualizações", boxes.Texts.ToString());
            }
            Directory.Delete(folder, true);
        }

        /// <summary>Runs one of UpdateData's syncs (as FrmMain's handlers do) to its end.</summary>
        private static int RunSync(string method)
        {
            Type updateData = typeof(UpdateVerifier).Assembly.GetType("WinApp.Data.UpdateData");
            FieldInfo running = updateData.GetField("mblnIsRunning", BindingFlags.NonPublic | BindingFlags.Static);
            // Activator may call a non-public constructor here; the sync method itself must report
            // that it started.
            Assert.True((bool)updateData.GetMethod(method).Invoke(Activator.CreateInstance(updateData, true), null));
            int maximum = 0;
            // Polls until the static running flag drops, recording the largest ProgressBar.Maximum
            // seen on any UpdateInfoForm, which the caller compares against catalogue counts.
            Assert.True(MakerSupport.PumpUntil(delegate
            {
                foreach (Form form in Application.OpenForms)
                    if (form is WinApp.Data.UpdateInfoForm)
                        foreach (Control c in form.Controls)
                            if (c is ProgressBar)
                                maximum = Math.Max(maximum, ((ProgressBar)c).Maximum);
                return !(bool)running.GetValue(null);
            }, 120));
            return maximum;
        }

        [Fact]
        public void CatalogueUpdateBringsMedicinesAndChemicalsIntoTheDatabase()
        {
            TestDatabase.Create();
            MakerSupport.SetWinAppSetting("WinApp_PsicoWebService_Psicotropicos", MakerSupport.Url("/webupdate/psicotropicos.asmx"));
            Manufacture manufacture = new Manufacture();
            manufacture.Name = "Local";
            manufacture.Insert();
            Product local = new Product();
            local.ManufactureID = manufacture.Id;
            local.Name = "SUBSTANCIA LOCAL";
            local.ProductType = 1;
            // A code in the range L0 to L99999 from the clock, e.g. ticks ending in 12345 give
            // L12345, so it is unlikely to match a code already in the catalogue.
            local.CodeDCB = "L" + DateTime.Now.Ticks % 100000;
            local.Insert();

            // The catalogue client, by reflection (the tests do not reference System.Web.Services).
            object service = Activator.CreateInstance(typeof(UpdateVerifier).Assembly.GetType("WinApp.PsicoWebService.Psicotropicos"));
            long chemistries = (long)service.GetType().GetMethod("GetChemistryCount").Invoke(service, null);
            // The progress maximum must cover at least every chemical the catalogue reports.
            Assert.True(RunSync("UpdateChemistryData") >= chemistries);
            Assert.NotNull(Product.SelectByCodeDCB("02345"));
            // The chemical only this database knew went up to the catalogue.
            DataSet list = (DataSet)service.GetType().GetMethod("GetChemistryList").Invoke(service, new object[] { 0L, 1000, 0 });
            Assert.Single(list.Tables[0].Select("code_dcb = '" + local.CodeDCB + "'"));

            Assert.True(RunSync("UpdateMedicineData") >= 1);
            Product medicine = Product.SelectByRegisterMs("1058302140017");
            Assert.NotNull(medicine);
            Assert.Equal("FARMACEUTICA BETA", new Manufacture(medicine.ManufactureID).Name);
            // A second sync finds the medicine already here and does not insert it again.
            RunSync("UpdateMedicineData");
            // Exactly one row with that register proves the second sync matched the existing
            // medicine instead of inserting it again.
            Assert.Single(Product.SelectAllMedicine().Tables[0].Select("register_ms = '1058302140017'"));
        }
    }
}
