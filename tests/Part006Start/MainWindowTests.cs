using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.DataObjects;
using TalnoZa;
using WinApp;
using WinApp.Singleton;
using Xunit;

namespace Tests.Part006Start
{
    public class MainWindowTests
    {
        /// <summary>
        /// The lists are indexed by CurrentDrugstore.Type 0, 1 and 2, and hold 16, 13 and 12
        /// sections in display order.
        /// </summary>
        private static readonly string[][] SECTIONS =
        {
            new[] { "Movimentações de Medicamentos", "Movimentações de Insumos", "Envio das Movimentações", "Estoque Atual de Medicamentos",
                    "Estoque Atual de Insumos", "Médicos", "Clientes", "Fabricantes", "Medicamentos", "Insumos", "Lotes Medicamentos",
                    "Lotes Insumos", "Fornecedores", "Notas Fiscais", "Farmácias", "Relatórios" },
            new[] { "Movimentação", "Envio das Movimentações", "Estoque Atual", "Médicos", "Clientes", "Fabricantes", "Medicamentos",
                    "Princípios Ativos", "Lotes", "Fornecedores", "Notas Fiscais", "Farmácias", "Relatórios" },
            new[] { "Movimentação", "Envio das Movimentações", "Estoque Atual", "Médicos", "Clientes", "Fabricantes", "Insumos",
                    "Lotes", "Fornecedores", "Notas Fiscais", "Farmácias", "Relatórios" },
        };

        [Fact]
        public void EachRoleListsItsSectionsInOrderAndFunctionKeysSelectThem()
        {
            Tests.Part003.TalnoZaSupport.Register();
            StartDatabase.Create();
            // The role is saved because CurrentDrugstore is shared by the whole process. It is
            // restored after the window is disposed.
            int role = CurrentDrugstore.Instance.Type;
            using (FrmMain main = new FrmMain())
            {
                ListSectionItemsControl list = ModalScript.Find<ListSectionItemsControl>(main, "lsiSections");
                MethodInfo updateSections = typeof(FrmMain).GetMethod("UpdateSections", BindingFlags.NonPublic | BindingFlags.Instance);
                for (int type = 0; type < 3; type++)
                {
                    CurrentDrugstore.Instance.Type = type;
                    updateSections.Invoke(main, null);
                    Assert.Equal(SECTIONS[type], list.Items.Cast<ListSectionItem>().Select(i => i.Title).ToArray());
                    // Whatever the role, the first three sections carry the subtitles F2, F3 and
                    // F4.
                    Assert.Equal(new[] { "F2", "F3", "F4" }, list.Items.Cast<ListSectionItem>().Take(3).Select(i => i.SubTitle).ToArray());
                }
                // After the loop the role is 2, and each key maps from F2 to index 0. F5 gives
                // index 3, and F12 gives index 10, which is Farmácias in the third list.
                main.SolveShortcut(main, new KeyEventArgs(Keys.F5));
                Assert.Equal(3, list.SelectedIndex);
                main.SolveShortcut(main, new KeyEventArgs(Keys.F12));
                Assert.Equal(10, list.SelectedIndex);
                Assert.Equal("Farmácias", ((ListSectionItem)list.Items[list.SelectedIndex]).Title);

                // An inventory confirmed (heard as FrmMain_Load listens) and reopened through the
                // menu: the Cadastros menu still holds one entry per section.
                Inventory inventory = new Inventory();
                // Confirmed = 0 stores the inventory as unconfirmed, so Confirm below has
                // something to confirm.
                inventory.InventoryDate = new DateTime(2024, 3, 1); inventory.Confirmed = 0;
                inventory.Insert();
                // The handler is bound to FrmMain's private method and attached only around
                // Confirm. It is detached afterwards so the static event does not keep referring
                // to this form.
                Inventory.ConfirmInventoryHandler heard = (Inventory.ConfirmInventoryHandler)Delegate.CreateDelegate(typeof(Inventory.ConfirmInventoryHandler),
                    main, typeof(FrmMain).GetMethod("Inventory_OnConfirmInventory", BindingFlags.NonPublic | BindingFlags.Instance));
                Inventory.OnConfirmInventory += heard;
                // Reading Handle forces the window handle to be created before the event fires.
                IntPtr handle = main.Handle;
                inventory.Confirm(inventory.InventoryDate);
                Inventory.OnConfirmInventory -= heard;
                // Window messages posted while the event was handled are processed here.
                Application.DoEvents();
                ToolStripMenuItem reopen = (ToolStripMenuItem)typeof(FrmMain).GetField("mnuReopenInventory", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
                // The step sets DialogResult to Yes, which closes the confirmation prompt with
                // that answer.
                ModalScript.Run(() => reopen.PerformClick(), f => f.DialogResult = DialogResult.Yes);
                // After the reopen, the list's first section is the initial inventory.
                Assert.Equal("Inventário Inicial", ((ListSectionItem)list.Items[0]).Title);
                ToolStripMenuItem data = (ToolStripMenuItem)typeof(FrmMain).GetField("mnuData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
                // The menu must hold the same titles as the section list, in the same order.
                Assert.Equal(list.Items.Cast<ListSectionItem>().Select(i => i.Title), data.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
            }
            CurrentDrugstore.Instance.Type = role;
        }

        /// <summary>
        /// Ajuda's two links hand their URL to the browser (stubs/browser/iexplore keeps it), and
        /// Manutenção › Acesso Remoto starts AcessoRemoto.exe from the program's folder (its
        /// stand-in logs the start beside itself).
        /// </summary>
        [Fact]
        public void HelpLinksAndRemoteAccessStartTheirPrograms()
        {
            Tests.Part003.TalnoZaSupport.Register();
            StartDatabase.Create();
            string urls = Path.Combine(Environment.GetEnvironmentVariable("PSICO_BROWSER_DIR"), "opened.txt");
            // FrmMain's spelling of the path (a test's base folder has no trailing separator).
            string exe = AppDomain.CurrentDomain.BaseDirectory + "AcessoRemoto.exe";
            if (!File.Exists(exe))
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AcessoRemoto.exe"), exe);
            string started = Path.Combine(Path.GetDirectoryName(exe), "AcessoRemoto.log");
            // Earlier outputs are removed, so the wait only ends on files written by this run.
            File.Delete(urls);
            File.Delete(started);
            using (FrmMain main = new FrmMain())
                foreach (string item in new[] { "mnuSite", "retirarBoletoToolStripMenuItem", "remoteAccessToolStripMenuItem" })
                    ((ToolStripMenuItem)typeof(FrmMain).GetField(item, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main)).PerformClick();
            // Waits until both the start log and two URLs exist, pumping messages meanwhile, up to
            // the limit passed.
            Assert.True(Tests.Part006.MakerSupport.PumpUntil(() => File.Exists(started) && File.Exists(urls) && File.ReadAllLines(urls).Length == 2, 20));
            Assert.Contains("http://www.softwarevendor.example/sngpc", File.ReadAllLines(urls));
            Assert.Contains("http://www.softwarevendor.example/store/StartProcess.aspx?CompanyID=2&ProductID=7", File.ReadAllLines(urls));
        }
    }
}
