/*
 * The application's main window. It builds a left-hand list of sections chosen by the current
 * drugstore's type, shows the selected section in the right panel, and maps function keys and Ctrl
 * combinations to sections and shortcuts. Background notifications for validation, pre-validation
 * and inventory confirmation are passed to the UI thread with BeginInvoke, where they open popups
 * or rebuild the section list. The constructor registers the idle processes with
 * NotificationSender and creates every section control once. Load then starts the sender, looks
 * those processes up by the same keys to subscribe to their events, and builds the sections, so
 * registration has to happen before Load.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using TalnoZa;
using TalnoZa.Shortcuts;
using WinApp.Registro.Especializacao;
using WinApp.Sections;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Notification;
using WinApp.IdleProcesses;
using System.Collections.Generic;
using WinApp.Notifications;
using WinApp.Registro;
using UpdateClient.Proxy;


namespace WinApp
{
    public partial class FrmMain : Form, IShortcutControl
    {
        #region Constant

        /// <summary>
        /// These role values are compared with CurrentDrugstore.Type in UpdateSections. A type
        /// matching none of them gets only the inventory section (when one is open) and Reports.
        /// </summary>
        private static int MEDICINE_AND_CHEMISTRY_ROLE = 0;
        private static int MEDICINE_ROLE = 1;
        private static int CHEMISTRY_ROLE = 2;
        /// <summary>
        /// Labels shown on the first eleven list items, where position i gets entry i.
        /// SolveShortcut maps the same keys F2..F12 to indexes 0..10, so this order and that switch
        /// must stay in step.
        /// </summary>
        private static readonly string[] KEY_SHORTCUTS = new string[] { "F2", "F3", "F4", "F5", "F6", "F7", "F8", "F9", "F10", "F11", "F12" };
        /// <summary>
        /// Joined to the application's base directory by plain concatenation when the remote access
        /// item is clicked.
        /// </summary>
        private const string REMOTE_ACCESS_EXE_NAME = "AcessoRemoto.exe";

        #endregion

        #region IShortcutControl Members

        /// <summary>
        /// Set at the end of the constructor. It stays null until the first FrmMain is built, and a
        /// later instance would replace it.
        /// </summary>
        private static FrmMain gobjMainForm = null;
        /// <summary>
        /// Gives other code the single main form instance without passing it around.
        /// </summary>
        public static FrmMain MainForm
        {
            get
            {
                return gobjMainForm;
            }
        }

        #endregion

        #region Fields
        //List of sections
        private List<SectionControl> mobjSectionList = new List<SectionControl>();

        //Imagens
        private Image contactImages;
        /// <summary>
        /// Loaded once by InitializeImages and handed to AddSection as list icons. Some sections
        /// share an icon, for example the stock sections reuse the lot icons.
        /// </summary>
        private Image mobjDrugstoreIcon32;
        private Image mobjMedicineIcon32;
        private Image mobjChemistryIcon32;
        private Image mobjDoctorIcon32;
        private Image mobjManufacturerIcon32;
        private Image mobjManufactureGroupIcon32;
        private Image mobjManufactureGroupChemistryIcon32;
        private Image mobjSupplierIcon32;
        private Image mobjCustomerIcon32;
        private Image mobjEmployeeIcon32;
        private Image mobjTicketsaleIcon32;
        private Image mobjMovimentationMedicineIcon32;
        private Image mobjMovimentationChemistryIcon32;
        private Image mobjReportIcon32;
        private Image mobjSenderIcon32;
        private Image mobjInventoryIcon32;

        //Seções
        private MovimentationSectionControl mobjMovimentationMedicineSectionControl;
        /// <summary>
        /// Each control is created once in the constructor and reused across every UpdateSections
        /// rebuild, so its state survives being removed from and re-added to the list.
        /// </summary>
        private MovimentationChemistrySectionControl mobjMovimentationChemistrySectionControl;
        private DoctorSectionControl mobjDoctorSectionControl;
        private CustomerSectionControl mobjCustomerSectionControl;
        private SupplierSectionControl mobjSupplierSectionControl;
        private DrugstoreSectionControl mobjDrugstoreSectionControl;
        private EmployeeSectionControl mobjEmployeeSectionControl;
        private ProductSectionControl mobjProductSectionControl;
        private ChemistrySectionControl mobjChemistrySectionControl;
        private ManufactureGroupSectionControl mobjManufactureGroupSectionControl;
        private PrescriptionSectionControl mobjPrescriptionSectionControl;
        private TicketSaleSectionControl mobjTicketSaleSectionControl;
        private ManufactureSectionControl mobjManufactureSectionControl;
        private SenderSectionControl mobjSenderSectionControl;
        private InventorySectionControl mobjInventorySectionControl;
        private ManufactureGroupChemistrySectionControl mobjManufactureGroupChemistrySectionControl;
        private ReportSectionControl mobjReportSectionControl;
        private StoreMedicineSectionControl mobjStoreMedicineSectionControl;
        private StoreChemistrySectionControl mobjStoreChemistrySectionControl;

        #endregion

        /// <summary>
        /// Construtor da classe
        /// </summary>
        public FrmMain()
        {
            // Must run first, because the insertions below look up itemSoftwareUpdate in the
            // Manutenção drop-down.
            InitializeComponent();
            // Manutenção: the catalogue updates, after Verificar Atualizações.
            atualizaçõesToolStripMenuItem.DropDownItems.Insert(atualizaçõesToolStripMenuItem.DropDownItems.IndexOf(itemSoftwareUpdate) + 1, new ToolStripMenuItem("Atualizar Base de &Medicamentos", null, menuItemUpdateMedicine_Click));
            // Both inserts use the same position, IndexOf(itemSoftwareUpdate) + 1, so this second
            // item lands directly under the update item and pushes the first one down. The result
            // is the update item, then Princípios Ativos, then Medicamentos.
            atualizaçõesToolStripMenuItem.DropDownItems.Insert(atualizaçõesToolStripMenuItem.DropDownItems.IndexOf(itemSoftwareUpdate) + 1, new ToolStripMenuItem("Atualizar Base de &Princípios Ativos", null, menuItemUpdateChemistry_Click));
            
            //Inicializando as Imagens
            InitializeImages();

            //Inicializando o Validador de Prevalidação
            NotificationSender.Instance.RegisterIdleProcess( "Validation", new ValidationIdleProcess( Singleton.CurrentDrugstore.Instance ) );
            // The keys "Validation" and "PreValidation" are looked up again in FrmMain_Load and
            // cast to these exact types, so names and types must match. The validation process
            // receives the drugstore instance that is current at construction time.
            NotificationSender.Instance.RegisterIdleProcess( "PreValidation", new PreValidationIdleProcess() );

            //Lista de seções
            mobjMovimentationMedicineSectionControl = new MovimentationSectionControl();
            // Created once here; UpdateSections only attaches them to list items and ShowSection
            // only moves them in and out of the right panel.
            mobjMovimentationChemistrySectionControl = new MovimentationChemistrySectionControl();
            mobjDoctorSectionControl = new DoctorSectionControl();
            mobjCustomerSectionControl = new CustomerSectionControl();
            mobjSupplierSectionControl = new SupplierSectionControl();
            mobjDrugstoreSectionControl = new DrugstoreSectionControl();
            mobjEmployeeSectionControl = new EmployeeSectionControl();
            mobjProductSectionControl = new ProductSectionControl();
            mobjChemistrySectionControl = new ChemistrySectionControl();
            mobjManufactureGroupSectionControl = new ManufactureGroupSectionControl();
            mobjPrescriptionSectionControl = new PrescriptionSectionControl();
            mobjTicketSaleSectionControl = new TicketSaleSectionControl();
            mobjManufactureSectionControl = new ManufactureSectionControl();
            mobjSenderSectionControl = new SenderSectionControl();
            mobjInventorySectionControl = new InventorySectionControl();
            mobjManufactureGroupChemistrySectionControl = new ManufactureGroupChemistrySectionControl();
            mobjReportSectionControl = new ReportSectionControl();
            mobjStoreMedicineSectionControl = new StoreMedicineSectionControl();
            mobjStoreChemistrySectionControl = new StoreChemistrySectionControl();


            //Configura a variável estática do formulário principal
            gobjMainForm = this;
            
        }

        #region Events

        /// <summary>
        /// Runs on the UI thread after objPreValIdleProc_PreValidationError queues it. It opens a
        /// non-modal popup carrying the validator from the event arguments.
        /// </summary>
        private void objPreValIdleProc_PreValidationErrorUI(object sender, PreValidationIdleProcess.PreValidationIdleProcessEventArgs e)
        {
            PopupPreValidationError popupError = new PopupPreValidationError();
            popupError.Validator = e.Validator;
            popupError.Show();
        }

        /// <summary>
        /// Bridge for the pre-validation error event, which may be raised away from the UI thread.
        /// </summary>
        private void objPreValIdleProc_PreValidationError(object sender, PreValidationIdleProcess.PreValidationIdleProcessEventArgs e)
        {
            try
            {
                // BeginInvoke queues the UI handler on the thread that owns the form's handle and
                // returns at once, so the raising thread does not wait for the popup. Any
                // exception from queuing, such as when the form has no handle yet or any more, is
                // discarded and that notification is dropped.
                PreValidationIdleProcess.PreValidationIdleProcessHandler handle = new PreValidationIdleProcess.PreValidationIdleProcessHandler(this.objPreValIdleProc_PreValidationErrorUI);
                this.BeginInvoke(handle, new object[] { sender, e });
            }
            catch
            {
            }
        }

        /// <summary>
        /// UI-thread half of the confirmation handler. It rebuilds the list so the inventory
        /// section can disappear, then refreshes the status bar with the confirmation date.
        /// </summary>
        private void Inventory_OnConfirmInventoryUI(object sender, Inventory.ConfirmInventoryArgs e)
        {
            UpdateSections();
            UpdateStatusBar();
        }

        /// <summary>
        /// Subscribed to the static Inventory event in Load, and marshals to the UI thread the same
        /// way as the pre-validation bridge.
        /// </summary>
        private void Inventory_OnConfirmInventory(object sender, Inventory.ConfirmInventoryArgs e)
        {
            try
            {
                Inventory.ConfirmInventoryHandler handle = new Inventory.ConfirmInventoryHandler(this.Inventory_OnConfirmInventoryUI);
                this.BeginInvoke(handle, new object[] { sender, e });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Rebuilds the whole list from scratch. Insertion order decides each section's function
        /// key and its Cadastros menu index. Example for the medicine-and-chemistry type with an
        /// open inventory: Inventário Inicial gets index 0 (F2), the fifteen type sections get
        /// 1..15, and Relatórios gets 16. That makes 17 items, and only indexes 0..10 get F-key
        /// labels.
        /// </summary>
        private void UpdateSections()
        {
            int drugstoreRole = Singleton.CurrentDrugstore.Instance.Type;

            //Removendo as seções já adicionadas a lista, isto acontece quando o inventário inicial é confirmado,
            //ou quando o medicamento é adicionado ou alterado pelo usuário e a lista de seções precisa ser atualizado
            lsiSections.Items.Clear();
            // Cleared together with the list so that each menu item's Tag index points at the same
            // list position as before.
            mnuData.DropDownItems.Clear();

            // When an inventory is open its section goes first and takes F2, shifting every other
            // section's key by one.
            if (Inventory.HasOpenInventory())
            {
                AddSection(mobjInventorySectionControl, "Inventário Inicial", mobjInventoryIcon32);
            }

            // Medicine-only and chemistry-only types get shorter lists with generic titles, such
            // as Movimentação and Lotes, while the combined type uses titles that distinguish
            // medicines from chemicals.
            if (drugstoreRole == MEDICINE_AND_CHEMISTRY_ROLE)
            {

                AddSection(mobjMovimentationMedicineSectionControl, "Movimentações de Medicamentos", mobjMovimentationMedicineIcon32);
                AddSection(mobjMovimentationChemistrySectionControl, "Movimentações de Insumos", mobjMovimentationChemistryIcon32);
                AddSection(mobjSenderSectionControl, "Envio das Movimentações", mobjSenderIcon32);
                AddSection(mobjStoreMedicineSectionControl, "Estoque Atual de Medicamentos", mobjManufactureGroupIcon32);
                AddSection(mobjStoreChemistrySectionControl, "Estoque Atual de Insumos", mobjManufactureGroupChemistryIcon32);
                AddSection(mobjDoctorSectionControl, "Médicos", mobjDoctorIcon32);
                AddSection(mobjCustomerSectionControl, "Clientes", mobjCustomerIcon32);
                AddSection(mobjManufactureSectionControl, "Fabricantes", mobjManufacturerIcon32);
                AddSection(mobjProductSectionControl, "Medicamentos", mobjMedicineIcon32);
                AddSection(mobjChemistrySectionControl, "Insumos", mobjChemistryIcon32);
                AddSection(mobjManufactureGroupSectionControl, "Lotes Medicamentos", mobjManufactureGroupIcon32);
                AddSection(mobjManufactureGroupChemistrySectionControl, "Lotes Insumos", mobjManufactureGroupChemistryIcon32);
                AddSection(mobjSupplierSectionControl, "Fornecedores", mobjSupplierIcon32);
                AddSection(mobjTicketSaleSectionControl, "Notas Fiscais", mobjTicketsaleIcon32);
                AddSection(mobjDrugstoreSectionControl, "Farmácias", mobjDrugstoreIcon32);

            }
            else
            {
                if (drugstoreRole == MEDICINE_ROLE)
                {

                    AddSection(mobjMovimentationMedicineSectionControl, "Movimentação", mobjMovimentationMedicineIcon32);
                    AddSection(mobjSenderSectionControl, "Envio das Movimentações", mobjSenderIcon32);
                    AddSection(mobjStoreMedicineSectionControl, "Estoque Atual", mobjManufactureGroupIcon32);
                    AddSection(mobjDoctorSectionControl, "Médicos", mobjDoctorIcon32);
                    AddSection(mobjCustomerSectionControl, "Clientes", mobjCustomerIcon32);
                    AddSection(mobjManufactureSectionControl, "Fabricantes", mobjManufacturerIcon32);
                    AddSection(mobjProductSectionControl, "Medicamentos", mobjMedicineIcon32);
                    AddSection(mobjChemistrySectionControl, "Princípios Ativos", mobjChemistryIcon32);
                    AddSection(mobjManufactureGroupSectionControl, "Lotes", mobjManufactureGroupIcon32);
                    AddSection(mobjSupplierSectionControl, "Fornecedores", mobjSupplierIcon32);
                    AddSection(mobjTicketSaleSectionControl, "Notas Fiscais", mobjTicketsaleIcon32);
                    AddSection(mobjDrugstoreSectionControl, "Farmácias", mobjDrugstoreIcon32);

                }
                else
                {
                    if (drugstoreRole == CHEMISTRY_ROLE)
                    {

                        AddSection(mobjMovimentationChemistrySectionControl, "Movimentação", mobjMovimentationChemistryIcon32);
                        AddSection(mobjSenderSectionControl, "Envio das Movimentações", mobjSenderIcon32);
                        AddSection(mobjStoreChemistrySectionControl, "Estoque Atual", mobjManufactureGroupChemistryIcon32);
                        AddSection(mobjDoctorSectionControl, "Médicos", mobjDoctorIcon32);
                        AddSection(mobjCustomerSectionControl, "Clientes", mobjCustomerIcon32);
                        AddSection(mobjManufactureSectionControl, "Fabricantes", mobjManufacturerIcon32);
                        AddSection(mobjChemistrySectionControl, "Insumos", mobjChemistryIcon32);
                        AddSection(mobjManufactureGroupChemistrySectionControl, "Lotes", mobjManufactureGroupChemistryIcon32);
                        AddSection(mobjSupplierSectionControl, "Fornecedores", mobjSupplierIcon32);
                        AddSection(mobjTicketSaleSectionControl, "Notas Fiscais", mobjTicketsaleIcon32);
                        AddSection(mobjDrugstoreSectionControl, "Farmácias", mobjDrugstoreIcon32);

                    }
                }
            }

            // Added after the role branches, so it is always the last item, for every role value
            // including unmatched ones.
            AddSection(mobjReportSectionControl, "Relatórios", mobjReportIcon32);
            //Selecionando o item 0 para abrir o formulário no primeiro item
            lsiSections.SelectedIndex = 0;
        }

        /// <summary>
        /// Reads HasOpenInventory again rather than caching it, so it reflects the state at the
        /// moment it is called.
        /// </summary>
        private void UpdateStatusBar()
        {
            if (Inventory.HasOpenInventory())
            {
                lblInvConfirmDate.Text = "Inventário Inicial Não Confirmado.";
            }
            else
            {

                // Only reached when no inventory is open. The date is shown as two-digit day,
                // two-digit month and four-digit year.
                DateTime confirmation = Inventory.GetCurrentInventoryDate();
                lblInvConfirmDate.Text = string.Format("Data da Confirmação do Inventário: {0}", confirmation.ToString("dd/MM/yyyy"));
            }
        }

        #region Methods

        ///<summary>
        ///Inicializa as imagens usadas na interface (reside em WinApp.res.Icons)
        ///</summary>
        private void InitializeImages()
        {
            {
                // Names are namespace-qualified manifest resource paths, so renaming or moving an
                // icon file changes the name that must appear here. Image.FromStream needs its
                // stream to stay open while the image is in use, which is why the stream is not
                // disposed.
                Stream objStream = GetType().Assembly.GetManifestResourceStream("WinApp.res.Icons.Contact.gif");
                contactImages = Image.FromStream(objStream);

                // The remaining icons go through the shared loading helper, using the same
                // assembly and naming scheme.
                this.mobjDrugstoreIcon32 = CaldazoUtils.LoadImageFromResource(this.GetType().Assembly, "WinApp.res.Icons.drugstore-32.png");
                this.mobjMedicineIcon32 = CaldazoUtils.LoadImageFromResource(this.GetType().Assembly, "WinApp.res.Icons.medicine-32.png");
                this.mobjChemistryIcon32 = CaldazoUtils.LoadImageFromResource(this.GetType().Assembly, "WinApp.res.Icons.chemistry-32.png");
                this.mobjDoctorIcon32 = CaldazoUtils.LoadImageFromResource(this.GetType().Assembly, "WinApp.res.Icons.doctor-32.png");
                this.mobjManufacturerIcon32 = CaldazoUtils.LoadImageFromResource(this.GetType().Assembly, "WinApp.res.Icons.manufacturer-32.png");
                this.mobjManufactureGroupIcon32 = CaldazoUtils.LoadImageFromResource(this.GetType().Assembly, "WinApp.res.Icons.mgroup-32.png");
                this.mobjManufactureGroupChemistryIcon32 = CaldazoUtils.LoadImageFromResource(this.GetType().Assembly, "WinApp.res.Icons.mgroupche-32.png");
                this.mobjCustomerIcon32 = CaldazoUtils.LoadImageFromResource(this.GetType().Assembly, "WinApp.res.Icons.customer-32.png");
                this.mobjEmployeeIcon32 = CaldazoUtils.LoadImageFromResource(this.GetType().Assembly, "WinApp.res.Icons.employee-32.png");
                this.mobjTicketsaleIcon32 = CaldazoUtils.LoadImageFromResource(this.GetType().Assembly, "WinApp.res.Icons.ticketsale-32.png");
                this.mobjSupplierIcon32 = CaldazoUtils.LoadImageFromResource(this.GetType().Assembly, "WinApp.res.Icons.supplier-32.png");
                this.mobjMovimentationMedicineIcon32 = CaldazoUtils.LoadImageFromResource(this.GetType().Assembly, "WinApp.res.Icons.movimentation-32.png");
                this.mobjMovimentationChemistryIcon32 = CaldazoUtils.LoadImageFromResource(this.GetType().Assembly, "WinApp.res.Icons.movimentation-chemistry-32.png");
                this.mobjSenderIcon32 = CaldazoUtils.LoadImageFromResource(this.GetType().Assembly, "WinApp.res.Icons.sender-32.png");
                this.mobjInventoryIcon32 = CaldazoUtils.LoadImageFromResource(this.GetType().Assembly, "WinApp.res.Icons.inventory-32.png");
                this.mobjReportIcon32 = CaldazoUtils.LoadImageFromResource(this.GetType().Assembly, "WinApp.res.Icons.report-32.png");

            }
        }

        ///<summary>
        ///Adiciona uma seção (recorrência de sectionCtrl) a lista de seleção esquerda do sistema
        ///</summary>
        private void AddSection(SectionControl sectionCtrl,
                                string title,
                                Image iconImage)
        {
            // The count before adding is the new item's zero-based position. It feeds both the
            // shortcut label and the menu Tag. Example: the twelfth item gets index 11, which is
            // past the end of KEY_SHORTCUTS, so it has no label.
            int index = lsiSections.Items.Count;
            string shortcut = string.Empty;

            if (index < KEY_SHORTCUTS.Length)
            {
                shortcut = KEY_SHORTCUTS[index];
            }

            ListSectionItem item = new ListSectionItem(iconImage, title, shortcut);
            // The list item carries the section control itself, which
            // lsiSections_SelectedIndexChanged casts back to show it.
            item.Tag = sectionCtrl;
            lsiSections.Items.Add(item);

            //Menu Dados
            ToolStripMenuItem menuSection = new ToolStripMenuItem(title);
            menuSection.Click += new EventHandler(menuSection_OnClick);
            // The menu carries the integer position instead, boxed here and unboxed in
            // menuSection_OnClick. It stays valid only until the next rebuild, which clears both
            // collections.
            menuSection.Tag = index;
            mnuData.DropDownItems.Add(menuSection);
        }

        /// <summary>
        /// Setting SelectedIndex raises SelectedIndexChanged, so a menu choice follows the same
        /// path to ShowSection as a list click or an F-key.
        /// </summary>
        private void menuSection_OnClick(object sender, EventArgs e)
        {
            ToolStripMenuItem menu = (ToolStripMenuItem)sender;
            int index = (int)menu.Tag;
            lsiSections.SelectedIndex = index;
        }

        ///<summary>
        ///Mostra na lateral direita a seção solicitada
        ///</summary>
        private void ShowSection(SectionControl sectionCtrl)
        {
            // Focus moves to the panel before the swap. Controls.Clear detaches the previous
            // section without disposing it, which the reuse of section controls depends on. Layout
            // is suspended so the control is added and docked without intermediate layouts.
            splitSections.Panel2.Select();
            splitSections.Panel2.SuspendLayout();
            splitSections.Panel2.Controls.Clear();
            splitSections.Panel2.Controls.Add(sectionCtrl);
            sectionCtrl.Select();
            sectionCtrl.Dock = DockStyle.Fill;
            sectionCtrl.Select();
            // Table sections are refreshed every time they are shown, so edits made in other
            // sections appear without a manual reload.
            if (sectionCtrl is TableSectionControl)
            {
                ((TableSectionControl)sectionCtrl).RefreshTable();
            }
            splitSections.Panel2.ResumeLayout();
            // Processes pending window messages so the new section paints before control returns.
            // It also dispatches any other queued input, so other handlers can run at this point.
            Application.DoEvents();
        }

        ///<summary>
        ///Remove uma seção
        ///</summary>
        private void RemoveSection(SectionControl sectionCtrl)
        {
        }

        #endregion

        #region Events

        /// <summary>
        /// An index of -1 means nothing is selected, and then nothing is shown. The Ctrl overlay is
        /// hidden before switching so its labels do not linger over the old section.
        /// </summary>
        private void lsiSections_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lsiSections.SelectedIndex != -1)
            {
                HideShortcuts();
                ListSectionItem item = (ListSectionItem)lsiSections.Items[lsiSections.SelectedIndex];
                SectionControl sectionCtrl = (SectionControl)item.Tag;
                ShowSection(sectionCtrl);
            }
        }

        #region Shortcuts

        /// <summary>
        /// KeyPreview on the form lets it see keys before the focused control. Holding Ctrl starts
        /// the 300 ms timer, which shows the overlay if no key is released before it ticks. Every
        /// key, Ctrl or not, is also passed to SolveShortcut.
        /// </summary>
        private void FrmMain_KeyDown(object sender, KeyEventArgs e)
        {
            // Shortcuts
            if (e.Control && !tmrShowShortcuts.Enabled) tmrShowShortcuts.Start();
            SolveShortcut(sender, e);
        }

        /// <summary>
        /// Releasing any key cancels a pending timer and hides a visible overlay, so a Ctrl tap
        /// shorter than the interval never shows labels.
        /// </summary>
        private void FrmMain_KeyUp(object sender, KeyEventArgs e)
        {
            if (tmrShowShortcuts.Enabled) tmrShowShortcuts.Stop();
            if (mblnShortcutShown)
            {
                mblnShortcutShown = false;
                HideShortcuts();
            }
        }

        #endregion

        /// <summary>
        /// Set by the timer tick and cleared on key release, so Show and Hide run once per press
        /// instead of on every repeat.
        /// </summary>
        bool mblnShortcutShown = false;

        /// <summary>
        /// Plain F2..F12 with neither Ctrl nor Alt select a section by position. Any other key, and
        /// every Ctrl or Alt combination, goes to ShortcutSender with the form's controls. Example:
        /// F5 gives nextSel 3, the fourth section.
        /// </summary>
        public void SolveShortcut(object sender, KeyEventArgs e)
        {
            int nextSel = -1;
            if (!e.Control && !e.Alt)
            {
                // Seleção de seção com a tecla F2, F3, etc...
                switch (e.KeyCode)
                {
                    case Keys.F2:
                        nextSel = 0;
                        break;
                    case Keys.F3:
                        nextSel = 1;
                        break;
                    case Keys.F4:
                        nextSel = 2;
                        break;
                    case Keys.F5:
                        nextSel = 3;
                        break;
                    case Keys.F6:
                        nextSel = 4;
                        break;
                    case Keys.F7:
                        nextSel = 5;
                        break;
                    case Keys.F8:
                        nextSel = 6;
                        break;
                    case Keys.F9:
                        nextSel = 7;
                        break;
                    case Keys.F10:
                        nextSel = 8;
                        break;
                    case Keys.F11:
                        nextSel = 9;
                        break;
                    case Keys.F12:
                        nextSel = 10;
                        break;
                    default:
                        ShortcutSender.Send(sender, e, this.Controls);
                        break;
                }
            }
            else
            {
                ShortcutSender.Send(sender, e, this.Controls);
            }

            if (nextSel != -1)
            {
                lsiSections.SelectedIndex = nextSel;
                // Marks the key as handled so the focused control does not also act on the
                // function key.
                e.SuppressKeyPress = true;
            }
        }

        public void ShowShortcuts()
        {
            // Asks ShortcutSender to display shortcut labels for this form; called from the timer
            // tick.
            ShortcutSender.Show(this);
        }

        public void HideShortcuts()
        {
            ShortcutSender.Hide(this);
        }

        #endregion

        private void sairToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The timer acts as a one-shot: it shows the overlay at most once per press and then
        /// stops.
        /// </summary>
        private void tmrShowShortcuts_Tick(object sender, EventArgs e)
        {
            if (!mblnShortcutShown)
            {
                mblnShortcutShown = true;
                ShowShortcuts();
            }
            tmrShowShortcuts.Stop();
        }

        /// <summary>
        /// Same UI-thread bridge for validation results. An exception from queuing is caught and
        /// its text is discarded, so the result popup is not shown.
        /// </summary>
        private void objValidationIdleProc_OnValidate(TopMessage topMessage)
        {
            try
            {
                this.BeginInvoke(new ValidationIdleProcess.ValidationMessageHandler(objValidationIdleProc_OnValidateUI), new object[] { topMessage });
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// An accepted result shows the confirmation popup with the send date. A rejected result
        /// also gets a callback that jumps to the send section.
        /// </summary>
        private void objValidationIdleProc_OnValidateUI(TopMessage topMessage)
        {
            PopupBase objPopup = null;
            if (topMessage.Accepted)
            {
                objPopup = new PopupAccepted();
                ((PopupAccepted)objPopup).MovimentationDate = topMessage.SendDate;
            }
            else
            {
                objPopup = new PopupNotAccepted();
                ((PopupNotAccepted)objPopup).ViewMovimentationsCallback = new EventHandler(this.objPopup_ViewMovimentation);
                ((PopupNotAccepted)objPopup).MovimentationDate = topMessage.SendDate;
            }

            objPopup.Show();
        }

        /// <summary>
        /// Searches the current list by reference for the send section, because its position
        /// depends on drugstore type and on whether an inventory is open. If it is not in the list,
        /// nothing happens.
        /// </summary>
        private void objPopup_ViewMovimentation(object sender, EventArgs e)
        {
            for (int i = 0; i < lsiSections.Items.Count; i++)
            {
                if (lsiSections.Items[i].Tag == mobjSenderSectionControl)
                {
                    lsiSections.SelectedIndex = i;
                    return;
                }
            }
        }

        /// <summary>
        /// Builds a cutoff from a fixed base date plus the last character of CompanyCNPJ as a
        /// number of days, 0 to 9. Example: a CNPJ ending in 7 moves the cutoff 7 days later.
        /// Before the cutoff, manual validation opens; from then on, only a message is shown.
        /// </summary>
        private void registrarToolStripMenuItem_Click(object sender, EventArgs e)
        {

            DateTime data = new DateTime(2008, 12, 5);
            int final = 0;

            try
            {
                // An empty CNPJ skips the adjustment. A null value, or a non-digit last character
                // that Convert rejects, throws into the empty catch, leaving the cutoff at the
                // base date.
                if (Singleton.CurrentDrugstore.Instance.CompanyCNPJ.Length > 0)
                {
                    String cnpj = Singleton.CurrentDrugstore.Instance.CompanyCNPJ.Substring((Singleton.CurrentDrugstore.Instance.CompanyCNPJ.Length - 1));
                    final = Convert.ToInt16(cnpj);
                    data = data.AddDays(final);
                }
            }
            catch
            {
            }

            if (DateTime.Now < data)
            {
                ValidacaoDigita.Instance.ValidacaoManual();
            }
            else
            {
                MessageBox.Show("O procedimento de registro  mudou, seu registro será feito automaticamente quando entrar no software.");
            } 
        }

        private void menuOptions_Click(object sender, EventArgs e)
        {
            // Reuses Program's drugstore-data check with the flags shown, rather than opening a
            // dialog here.
            Program.IsDrugstoreFormFilled(true, false);
        }

        private void menuAbout_Click(object sender, EventArgs e)
        {
            using (DlgAbout dlg = new DlgAbout())
            {
                dlg.ShowDialog();
            }
        }

        private void menuItemUpdateChemistry_Click(object sender, EventArgs e)
        {
            // A new UpdateData is created on each click; the catalogue update runs inside this
            // click handler.
            WinApp.Data.UpdateData data = new WinApp.Data.UpdateData();
            data.UpdateChemistryData();
        }

        private void menuItemUpdateMedicine_Click(object sender, EventArgs e)
        {
            WinApp.Data.UpdateData data = new WinApp.Data.UpdateData();
            data.UpdateMedicineData();
        }

        private void itemUpdateVerification_Click(object sender, EventArgs e)
        {
            // A true result closes the main window. Closing still goes through
            // FrmMain_FormClosing, so the unconfirmed-inventory prompt can appear first.
            if (Program.VerifyUpdate())
            {
                Close();
            }
        }

        private void sendDatabaseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WinApp.Data.SendDatabaseForm form = new WinApp.Data.SendDatabaseForm();
            form.ShowDialog();
        }

        private void FrmMain_Load(object sender, EventArgs e)
        {
            // Starts the notification sender before the lookups below, which return the processes
            // registered in the constructor.
            NotificationSender.Instance.Start();

            // The casts must match the types registered in the constructor; a mismatch would throw
            // here and stop the rest of Load.
            ValidationIdleProcess objValidationIdleProc = (ValidationIdleProcess)NotificationSender.Instance.GetIdleProcesss( "Validation" );
            objValidationIdleProc.OnValidate += new ValidationIdleProcess.ValidationMessageHandler(this.objValidationIdleProc_OnValidate);
            PreValidationIdleProcess objPreValIdleProc = (PreValidationIdleProcess)NotificationSender.Instance.GetIdleProcesss("PreValidation");
            objPreValIdleProc.PreValidationError += new WinApp.IdleProcesses.PreValidationIdleProcess.PreValidationIdleProcessHandler(this.objPreValIdleProc_PreValidationError);
            objPreValIdleProc.PreValidationNotifySend += new WinApp.IdleProcesses.PreValidationIdleProcess.PreValidationIdleProcessHandler(this.objPreValIdleProc_PreValidationNotifySend);


            //Monitora o evento da confirmação do Inventário
            Inventory.OnConfirmInventory += new Inventory.ConfirmInventoryHandler(this.Inventory_OnConfirmInventory);

            //Atualiza as telas apenas na inicialização do sistema
            UpdateSections();
            // The list and status bar are built before the first-run wizard, so the sections exist
            // behind it and the inventory control is ready for import.
            UpdateStatusBar();


            //Atualizando a tela.
            Application.DoEvents();

            // First run only: if the drugstore data is not yet filled, the wizard runs, then
            // inventory import, then the support contacts page.
            if (!Singleton.CurrentDrugstore.Instance.IsFormFilled)
            {
                Wizard.Startup.FirstTimeData wizard = new Wizard.Startup.FirstTimeData();

                if (wizard.ShowWizard() == DialogResult.OK)
                {

                    MessageBox.Show(this, "Seus dados foram cadastrados com sucesso." +
                                    "\r\nAgora é necessário importar o seu inventário." +
                                    "\r\n\r\nClique em OK para continuar.",
                                    Application.ProductName,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);

                    // Calls the inventory control directly, whether or not its section is
                    // currently in the list.
                    mobjInventorySectionControl.ImportInventory();

                    MessageBox.Show(this, "Suas configurações iniciais foram definidas com sucesso." +
                                        "\r\nEm seguida serão mostrados todas as formas de entrar em contato com o suporte técnico, caso hajam dúvidas ou problemas de utilização do sistema.",
                                        Application.ProductName,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);

                    Wizard.Startup.FirstTimeData.OpenContactsPage();

                }
                else
                {

                    // Cancelling the wizard does not stop start-up; it only offers the support
                    // contacts page.
                    if (MessageBox.Show(this, "Suas configurações iniciais não foram definidas." +
                                        "\r\nOcorreu algum erro ou dúvida? Você deseja ser encaminhado para a página de contatos do suporte técnico?.",
                                        Application.ProductName,
                                        MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        Wizard.Startup.FirstTimeData.OpenContactsPage();
                    }

                }

            }
        }

        /// <summary>
        /// The popup receives the send section control and the period from the event arguments.
        /// </summary>
        private void objPreValIdleProc_PreValidationNotifySendUI(object sender, PreValidationIdleProcess.PreValidationIdleProcessEventArgs e)
        {
            PopupSendMovimentationWarning popupError = new PopupSendMovimentationWarning(this.mobjSenderSectionControl);
            popupError.StartDate = e.StartDate;
            popupError.EndDate = e.EndDate;
            popupError.Show();
        }

        /// <summary>
        /// Same queued UI-thread bridge for the send reminder, with queuing failures discarded.
        /// </summary>
        private void objPreValIdleProc_PreValidationNotifySend(object sender, PreValidationIdleProcess.PreValidationIdleProcessEventArgs e)
        {
            try
            {
                PreValidationIdleProcess.PreValidationIdleProcessHandler handle = new WinApp.IdleProcesses.PreValidationIdleProcess.PreValidationIdleProcessHandler(this.objPreValIdleProc_PreValidationNotifySendUI);
                this.BeginInvoke(handle, new object[] { sender, e });
            }
            catch
            {
            }
        }

        /// <summary>
        /// The using block disposes the modal dialog once it closes.
        /// </summary>
        private void mnuBackupConfig_Click(object sender, EventArgs e)
        {
            using (Backup.GUI.DlgBackupConfiguration dlg = new Backup.GUI.DlgBackupConfiguration())
            {
                dlg.ShowDialog();
            }
        }

        private void mnuSystemMessages_Click(object sender, EventArgs e)
        {
            using (WinApp.Messages.DlgUserMessages dlg = new WinApp.Messages.DlgUserMessages())
            {
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Closing is never cancelled: e.Cancel is not set, so the window closes whatever the user
        /// answers.
        /// </summary>
        private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (Inventory.HasOpenInventory())
            {
                Inventory inventory = new Inventory(Inventory.SelectInventoryConfirmed());

                // The && short-circuits, so the user is asked only when the inventory has linked
                // lot records. An empty inventory closes without a prompt.
                if (RelInventoryManufactureGroup.SelectInventory(inventory.Id).Count > 0 &&
                    MessageBox.Show(this, "Você não confirmou o inventário inicial do software." +
                                    "\r\nDeseja confirma-lo agora?",
                                    Application.ProductName,
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    mobjInventorySectionControl.ConfirmInventory();
                }
            }
        }

        /// <summary>
        /// Opens the purchase page by starting Internet Explorer with the quoted address. If that
        /// start throws, the address is passed to the shell to open with the default handler. A
        /// failure in that fallback is not caught here.
        /// </summary>
        private void retirarBoletoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string url = "http://www.softwarevendor.example/store/StartProcess.aspx?CompanyID=2&ProductID=7";

            try
            {
                Process.Start("iexplore", "\"" + url + "\"");
            }
            catch
            {
                Process.Start(url);
            }
        }

        private void mnuProxyConfig_Click(object sender, EventArgs e)
        {
            using (DlgProxyConfig dlg = new DlgProxyConfig())
            {
                // Proxy settings are applied only when the dialog returns OK.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    ProxyConfig config = new ProxyConfig();
                    config.ApplyChanges();
                }
            }
        }

        private void remoteAccessToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Plain concatenation relies on the base directory ending with a path separator.
            string exePath = AppDomain.CurrentDomain.BaseDirectory + REMOTE_ACCESS_EXE_NAME;
            Process.Start(exePath);
        }

        /// <summary>
        /// Clears the confirmed flag on the confirmed inventory and saves it. The rebuild then
        /// reflects whatever HasOpenInventory now reports, in both the list and the status bar.
        /// </summary>
        private void mnuReopenInventory_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(this, "Seu inventário inicial está prestes a ser aberto para edição.\r\nIsto poderá afetar o seu estoque atual.\r\nDeseja Continuar?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Inventory inventory = new Inventory(Inventory.SelectInventoryConfirmed());
                inventory.Confirmed = 0;
                inventory.Update();

                UpdateSections();
                UpdateStatusBar();
            }
        }

        #endregion

        private void mnuSite_Click(object sender, EventArgs e)
        {
            // Same launch-with-fallback pattern as the purchase page.
            string url = "http://www.softwarevendor.example/sngpc";

            try
            {
                Process.Start("iexplore", "\"" + url + "\"");
            }
            catch
            {
                Process.Start(url);
            }
        }

        private void menuSender_Click(object sender, EventArgs e)
        {

        }

        private void menuPreValidation_Click(object sender, EventArgs e)
        {
            // Runs pre-validation through the send section control, whether or not that section is
            // currently shown.
            mobjSenderSectionControl.RunPreValidation();
        }
    }
}
