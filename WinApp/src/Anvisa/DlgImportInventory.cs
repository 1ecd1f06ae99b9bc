/*
 * Imports the pharmacy's inventory from ANVISA on a thread-pool worker while the dialog shows
 * progress and a log. Load subscribes to webAnvisa's trace event and queues ImportProcess. The
 * worker tries a backup, logs in, downloads medicines and chemistries, resolves chemistry supplier
 * conflicts through dialogs marshalled to the UI thread, closes any open inventory, inserts a new
 * one and links every imported lot to it, then recalculates stock in ConfirmInventory. The form
 * passes itself to webAnvisa as the progress controller, and tmrUpdate polls whatever progress
 * control InitiateControl stored. Every UI touch from the worker goes through Invoke or
 * BeginInvoke, and the form always closes itself when the worker ends.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using WinApp.Backup;
using WinApp.Data;
using WinApp.IdleProcesses;
using WinApp.Progress;
using WinApp.Properties;
using WinApp.Singleton;
using DataObject = Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject;

namespace WinApp.Anvisa
{
	public partial class DlgImportInventory : Form, IProgressController
	{
		#region enums
		/// <summary>
		/// Holds a supplier name, its candidate CNPJs, the one chosen and whether that choice
		/// should be reused; instances are kept in cnpjMap by string key.
		/// </summary>
		private class CnpjInfo
		{
			private string[] cnpjs;
			private string supplierName;
			private string selectedCnpj;
			private bool alwaysChooseSelected;
			public CnpjInfo( string supplierName, string[] cnpjs )
			{
				this.supplierName = supplierName;
				this.cnpjs = cnpjs;
			}
			public string[] Cnpjs
			{
				get
				{
					return this.cnpjs;
				}
			}
			public string SupplierName
			{
				get
				{
					return this.supplierName;
				}
			}
			public string SelectedCpnj
			{
				get
				{
					return this.selectedCnpj;
				}
				set
				{
					this.selectedCnpj = value;
				}
			}
			public bool AlwaysSelectCnpj
			{
				get
				{
					return this.alwaysChooseSelected;
				}
				set
				{
					this.alwaysChooseSelected = value;
				}				
			}
		};
		#endregion

		#region delegates
		/// <summary>
		/// These delegates let the worker thread run ShowException, SolveChemistryProblemUI and
		/// WriteConsole on the UI thread through Invoke and BeginInvoke.
		/// </summary>
		private delegate void ShowExceptionHandler( Exception ex );
		private delegate ChemistryInfo[] SolveChemistryProblemHandler( ChemistryInfo chemInfo );
		private delegate void WriteConsoleHandler( string line );
		#endregion

		#region member fields
		private WebAnvisa webAnvisa = new WebAnvisa();
		/// <summary>
		/// Written by InitiateControl and TerminateControl and read by tmrUpdate_Tick on the UI
		/// thread; null makes the bar show 0 of 0.
		/// </summary>
		private IProgressControl mobjProgressControl = null;
		private Dictionary<string, CnpjInfo> cnpjMap = new Dictionary<string,CnpjInfo>();
		#endregion

		#region construtor
		public DlgImportInventory()
		{
			InitializeComponent();
		}
		#endregion

		#region events
		/// <summary>
		/// Shared by panel2 and pnlAction: draws an etched line along the panel's top edge to
		/// separate it from the section above.
		/// </summary>
		private void Panels_Paint( object sender, PaintEventArgs e )
		{
			Panel pnl = ( Panel ) sender;
			ControlPaint.DrawBorder3D( e.Graphics, new Rectangle( 0, 0, pnl.Width, pnl.Height ), Border3DStyle.Etched, Border3DSide.Top );
		}
		#endregion

		#region properties
		/// <summary>
		/// Replaces the whole log text, unlike WriteConsole, which appends one line.
		/// </summary>
		public string Response
		{
			get
			{
				return txtResponse.Text;
			}
			set
			{
				txtResponse.Text = value;
			}
		}
		#endregion

		#region member functions

		/// <summary>
		/// Reached from the worker's catch through Invoke, so the message box is owned by this form
		/// and shown on the UI thread.
		/// </summary>
		private void ShowException( Exception ex )
		{
			MessageBox.Show( this, ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error );
		}

		//Coloca os pontos e barras ao CNPJ recebido apenas com essa formatação /.-
		private string ToRegMs( string input )
		{
			// Reads exactly the first 13 characters into the pattern D.DDDD.DDDD.DDD-D, so
			// "1234567890123" gives "1.2345.6789.012-3"; extra characters are ignored, and a
			// shorter input throws IndexOutOfRangeException.
			StringBuilder sb = new StringBuilder();
			int i = 0;
			sb.Append( input[i++] );
			sb.Append( '.' );
			sb.Append( input[i++] );
			sb.Append( input[i++] );
			sb.Append( input[i++] );
			sb.Append( input[i++] );
			sb.Append( '.' );
			sb.Append( input[i++] );
			sb.Append( input[i++] );
			sb.Append( input[i++] );
			sb.Append( input[i++] );
			sb.Append( '.' );
			sb.Append( input[i++] );
			sb.Append( input[i++] );
			sb.Append( input[i++] );
			sb.Append( '-' );
			sb.Append( input[i++] );
			return sb.ToString();
		}

		//Ignora qualquer caracter que não seja um número
		private string CleanDots( string input )
		{
			// Char.IsNumber keeps only numeric characters, so "12.345.678/0001-90" becomes
			// "12345678000190".
			StringBuilder sb = new StringBuilder();
			foreach( char chr in input )
				if( Char.IsNumber( chr ) )
					sb.Append( chr );
			return sb.ToString();
		}

		/// <summary>
		/// For each chemistry, finds or creates the product by DCB code, the supplier by the first
		/// listed supplier's CNPJ and the lot by number, product and supplier, then inserts one
		/// relation row tying that lot to the new inventory with the counted length. Suppliers must
		/// hold at least one entry.
		/// </summary>
		private void ImportChemistries( Inventory objNewInventory, ChemistryInfo[] chemistries )
		{
			foreach( ChemistryInfo chem in chemistries )
			{
				// seleciona o produto
				Product product = Product.SelectByCodeDCB( chem.Dcb );
				if( product == null )
				{
					product = new Product();
					product.CodeDCB = chem.Dcb;
					product.ProductType = 1;
					product.Name = chem.Name;
					// seleciona o fabricante outros
					Manufacture outros = Manufacture.SelectByName("Outros");
					// Relies on a manufacturer named "Outros" already existing; if SelectByName
					// returns null, reading Id throws and the worker's catch ends the import.
					product.ManufactureID = outros.Id;
					( ( DataObject ) product ).Insert();
				}

				// seleciona o fornecedor
				System.Collections.Generic.List<Supplier> suppliers = Supplier.SelectByCnpj( WebAnvisa.ToCnpj( CleanDots( chem.Suppliers[ 0 ].Cnpj ) ) );
				Supplier supplier = null;
				// The CNPJ is normalised with CleanDots and ToCnpj both for the lookup and for a
				// new record, so the two always match; when several suppliers share it, the first
				// is used.
				if( suppliers.Count == 0 )
				{
					supplier = new Supplier();
					supplier.Name = chem.Suppliers[ 0 ].Name;
					string cleanCnpj = CleanDots( chem.Suppliers[ 0 ].Cnpj );
					supplier.CNPJ = WebAnvisa.ToCnpj( cleanCnpj );
					( ( DataObject ) supplier ).Insert();
				}
				else
					supplier = suppliers[ 0 ];

				// seleciona o lote do insumo
				ManufactureGroupChemistry group = ManufactureGroupChemistry.SelectFromNumberProductSupplier( chem.ManufactureGroup, product.Id, supplier.Id );
				if( group == null )
				{
					group = new Caldazo.Psicotropicos.Lib.DataObjects.ManufactureGroupChemistry();
					group.ProductId = product.Id;
					group.SupplierID = supplier.Id;
					group.Number = chem.ManufactureGroup;
					group.MeasureType = ( int ) chem.MeasureType;
					// A new chemistry lot starts with zero lengths; the counted amount is stored
					// on the relation row inserted below.
					group.ProductLength = 0;
					group.ProductPrescriptionLength = 0;
					( ( DataObject ) group ).Insert();
				}

				//faz a relação do inventário com o lote
				RelInventoryManufactureGroup relIMG = new RelInventoryManufactureGroup();
				relIMG.ManufactureGroupId = group.Id;
				relIMG.ProductLength = chem.Length;
				relIMG.MeasureType = ( int ) chem.MeasureType;
				relIMG.SupplierID = supplier.Id;
				relIMG.InventoryId = objNewInventory.Id;
				( ( DataObject ) relIMG ).Insert();
			}
		}

		/// <summary>
		/// Recomputes every medicine lot's stock from the open inventory and then confirms it. For
		/// each lot, stock is the inventory's counted length plus purchases minus sales, transfers
		/// and losses returned by SelectLength for the inventory date. Example: counted 10,
		/// purchases 5, sales 3, transfers 0, losses 1 gives 11. The same value is copied to
		/// ProductLengthANVISA, and expiration is set three days after the inventory date.
		/// </summary>
		public void ConfirmInventory()
		{
			long invId = Inventory.SelectInventoryOpened();
			ManufactureGroup manufGroup = null;
			const int ADD_DAYS = 3;
			
			// Returns without changes when SelectInventoryOpened reports 0.
			if( invId == 0 )
				//não tem nenhum inventário aberto para finalizar
				return;

			Inventory inventory = new Inventory( Inventory.SelectInventoryOpened() );

			DateTime invDate = inventory.InventoryDate;

			ManufactureGroup.EmplyLength();

			foreach( ManufactureGroup manufGrp in ManufactureGroup.SelectAll() )
			{
				//compras
				DataObjectRow dorPurchase = RelPurchaseManufactureGroup.SelectLength( Convert.ToInt64( manufGrp.Id ), invDate );
				//vendas
				DataObjectRow dorSell     = RelSellManufactureGroup.SelectLength( Convert.ToInt64( manufGrp.Id ), invDate );
				//tranferencias
				DataObjectRow dorTransfer = RelTransferManufactureGroup.SelectLength( Convert.ToInt64( manufGrp.Id ), invDate );
				//perdas
				DataObjectRow dorLost     = RelLostManufactureGroup.SelectLength( Convert.ToInt64( manufGrp.Id ), invDate );

				manufGroup = new ManufactureGroup( Convert.ToInt64( manufGrp.Id ) );

				decimal purchase = 0;
				// A DBNull sum means no rows of that kind, so the amount stays zero.
				if( dorPurchase[ "product_length" ] != DBNull.Value )
					purchase = Convert.ToDecimal( dorPurchase[ "product_length" ] );

				decimal sell = 0;
				if( dorSell[ "product_length" ] != DBNull.Value )
					sell = Convert.ToDecimal( dorSell[ "product_length" ] );

				decimal transfer = 0;
				if( dorTransfer[ "product_length" ] != DBNull.Value )
					transfer = Convert.ToDecimal( dorTransfer[ "product_length" ] );

				decimal lost = 0;
				if( dorLost[ "product_length" ] != DBNull.Value )
					lost = Convert.ToDecimal( dorLost[ "product_length" ] );

				decimal lenAnvisa = 0;
				// The value is assigned rather than summed, so when several relation rows exist
				// the last one returned wins, and a lot absent from this inventory starts from 0.
				foreach( RelInventoryManufactureGroup relInv in RelInventoryManufactureGroup.SelectInventory( invId, System.Convert.ToInt64( manufGrp.Id ) ) )
					lenAnvisa = Convert.ToDecimal( relInv.ProductLength );
				
				manufGroup.ProductLength = lenAnvisa + purchase - sell - transfer - lost;
				// atualiza o estoque virtual do produto
				manufGroup.ProductLengthANVISA = manufGroup.ProductLength;
				manufGroup.ExpirationDate = invDate.AddDays( ADD_DAYS );
				manufGroup.LastValidationDate = invDate;

				( ( DataObject ) manufGroup ).Update();
			}

			// Finaliza o inventario.
			inventory = new Inventory( invId );
			// Confirmation happens only after every lot has been updated.
			inventory.Confirm( invDate );
		}

		/// <summary>
		/// Drops repeats using IsSimilar, keeping the first of each similar group (an n-squared
		/// scan). Each remaining medicine gets its register number formatted, a manufacturer by
		/// name, an optional DCB code looked up by chemistry name, a product found or created by
		/// register number, a lot found or created by number and product, and one relation row
		/// linking the lot to the new inventory.
		/// </summary>
		private void ImportMedicines( Inventory objNewInventory, MedicineInfo[] medicines )
		{
			// remove os medicamentos duplicados da lista para importar, uma precaução.
			List<MedicineInfo> medicinesNoRepeat = new List<MedicineInfo>();
			foreach( MedicineInfo med in medicines )
			{
				bool similarAdded = false;
				foreach( MedicineInfo medAdded in medicinesNoRepeat )
					if( medAdded.IsSimilar( med ) )
						similarAdded = true;
				if( !similarAdded )
					medicinesNoRepeat.Add( med );
			}

			foreach( MedicineInfo medInfo in medicinesNoRepeat )
			{
				string cnpjFormated = ToRegMs( medInfo.RegisterMs );
				Manufacture manufacture = Manufacture.SelectByName( medInfo.Manufacturer );
				bool manufactureExists = ( manufacture != null );
				// A missing manufacturer is only built here; it is inserted below only if a new
				// product needs it.
				if( !manufactureExists )
				{
					manufacture = new Manufacture();
					manufacture.Name = medInfo.Manufacturer;
				}

				List<Product> dcbList = new List<Product>();

				//Pesquisa o dcb para gravar o produto.
				if( medInfo.Chemistry != string.Empty )
					dcbList = Product.SelectChemistryWhere( "name", medInfo.Chemistry, 0, 1 );

				Product product = Product.SelectByRegisterMs( cnpjFormated );

				//Se não existe produto então cadastrar o produto e ligar ao lote.
				if( product == null )
				{
					product = new Product();
					product.RegisterMS = cnpjFormated;
					product.Name = medInfo.Name;
					product.ProductType = 0;
					// Only the first DCB match is used; an empty Chemistry skips the lookup and
					// leaves the code unchanged.
					if( dcbList.Count > 0 )
						product.CodeDCB = dcbList[ 0 ].CodeDCB;
					if( !manufactureExists )
						( ( DataObject ) manufacture ).Insert();
					product.ManufactureID = manufacture.Id;
					( ( DataObject ) product ).Insert();
				}
				else
				{
					// se o medicamento já existir atualiza o nome dele e o nome dele no BD, versões anteriores não capturavam o nome do medicamento.
					product.Name = medInfo.Name;
					if( dcbList.Count > 0 )
						product.CodeDCB = dcbList[ 0 ].CodeDCB;
					( ( DataObject ) product ).Update();
				}

				// seleciona o lote do medicamento
				ManufactureGroup manufacture_group = ManufactureGroup.SelectByNumberAndProduct( medInfo.ManufactureGroup, product.Id );
				if( manufacture_group == null )
				{
					manufacture_group = new ManufactureGroup();
					manufacture_group.Number = medInfo.ManufactureGroup;
					manufacture_group.ProductId = product.Id;
					// Only a new lot takes the imported length; an existing lot keeps its value
					// until ConfirmInventory recalculates it.
					manufacture_group.ProductLength = ( decimal ) medInfo.Length;
					( ( DataObject ) manufacture_group ).Insert();
				}

				RelInventoryManufactureGroup relIMG = new RelInventoryManufactureGroup();
				relIMG.ProductLength = ( decimal ) medInfo.Length;
				relIMG.ManufactureGroupId = manufacture_group.Id;
				relIMG.InventoryId = objNewInventory.Id;
				( ( DataObject ) relIMG ).Insert();
			}
		}

		/// <summary>
		/// Runs on a thread-pool thread. Any exception is shown through Invoke, and the finally
		/// block queues Close in every case, including the early return when nothing was found.
		/// </summary>
		private void ImportProcess( object state )
		{
			try
			{
				WriteConsoleAsync( "Iniciando processo de importação..." );
				// faz backup
				long invId = -1;
				Inventory inv;
				// Uses the open inventory, or else the confirmed one, and forces a remote backup
				// only when it has items or more than one inventory exists; any failure here is
				// swallowed so the import still proceeds.
				try
				{
					if( Inventory.HasOpenInventory() )
						invId = Inventory.SelectInventoryOpened();
					else
						invId = Inventory.SelectInventoryConfirmed();
					inv = new Inventory( invId );
					if( inv.HasItems || Inventory.GetCount() > 1 )
					{
						//força o backup completo em remoto, por ser um processo crítico
						NetBackupProvider backupProvider = new NetBackupProvider();
						backupProvider.SendRequiredNetBackup();
					}
				}
				catch
				{
				}

				WriteConsoleAsync( "Verificando dados de login..." );
				webAnvisa.DoLogin( Singleton.CurrentDrugstore.Instance.EmployeeEmail, Singleton.CurrentDrugstore.Instance.EmployeePassword, Singleton.CurrentDrugstore.Instance.CompanyCNPJ );
				WriteConsoleAsync( "Iniciando processo de importação de medicamentos..." );

				// Dowload da contagem de inventário.
				ChemistryInfo[] chemistries = null;
				MedicineInfo[] medicines = null;
				DateTime invDate = DateTime.Now;

				// Must be set before ImportInventoryProducts so download progress can reach this
				// form's progress bar.
				webAnvisa.ImportInventoryController = this;
				webAnvisa.ImportInventoryProducts( out invDate, out chemistries, out medicines );

				// May block on conflict dialogs and throws WebAnvisaException if one is cancelled,
				// which aborts before the database is touched.
				chemistries = ChemistryPostProcessing( chemistries );

				if( medicines.Length == 0 && chemistries.Length == 0 )
				{
					EventHandler evt = new EventHandler( ShowNoProductsMessage );
					// Invoke waits until the message box is dismissed, so the warning is seen
					// before the finally block closes the form.
					this.Invoke( evt, this, EventArgs.Empty );
					return;
				}

				// se existe algum inventario aberto. feche.
				if( Inventory.HasOpenInventory() )
				{
					// The previous open inventory is only flagged confirmed, without recalculating
					// stock, so the new inventory is the only open one when ConfirmInventory runs.
					Inventory invOpened = new Inventory( Inventory.SelectInventoryOpened() );
					invOpened.Confirmed = 1;
					( ( DataObject ) invOpened ).Update();
				}

				//Insere a data ANVISA
				Inventory invNew = new Inventory();
				invNew.InventoryDate = invDate;
				// Confirmed 0 makes this the open inventory that ConfirmInventory later selects
				// and recalculates.
				invNew.Confirmed = 0;
				( ( DataObject ) invNew ).Insert();

				ImportMedicines( invNew, medicines );

				// faz a ligação entra os insumos e o inventário.
				ImportChemistries( invNew, chemistries );

				// Atualizações dos envios de inventário.
				WriteConsoleAsync( "Recuperando datas de envios..." );
				WriteConsoleAsync( "Atenção: Este é um processo demorado e pode levar varios minutos." );
				WriteConsoleAsync( "Por favor, aguarde..." );
				WebAnvisa.MessageValidation[] messages = webAnvisa.GetAllMessageValidations();
				bool isMobile = false;
				ValidationIdleProcess.ImportSendMessages( messages, ref isMobile );

				WriteConsoleAsync( "Efetuando verificações finais de importação..." );
				DatabaseUpdates.GroupProducts();
				
				WriteConsoleAsync( "Finalizando calculos de estoque..." );
				// Must run last, after medicines, chemistries and send messages are stored,
				// because it reads their relation rows.
				ConfirmInventory();
			}
			catch( Exception ex )
			{
				ShowExceptionHandler showEx = new ShowExceptionHandler( ShowException );
				this.Invoke( showEx, ex );
			}
			finally
			{
				// BeginInvoke queues Close on the UI thread without waiting, so the worker ends
				// even if the UI is busy.
				this.BeginInvoke( ( MethodInvoker ) ( () => this.Close() ) );
			}
		}

		/// <summary>
		/// Runs on the UI thread; returns the dialog's resolved chemistries on OK and null on any
		/// other result.
		/// </summary>
		private ChemistryInfo[] SolveChemistryProblemUI( ChemistryInfo chemInfo )
		{
			using( DlgConflict dlgConflict = new DlgConflict() )
			{
				dlgConflict.ChemInfo = chemInfo;
				if( dlgConflict.ShowDialog( this ) == DialogResult.OK )
					return dlgConflict.GetChemistriesSolved();
			}
			return null;
		}

		private ChemistryInfo[] SolveChemistryProblem( ChemistryInfo chemInfo )
		{
			ChemistryInfo[] chemInfoArray = null;
			try
			{
				SolveChemistryProblemHandler scph = new SolveChemistryProblemHandler( SolveChemistryProblemUI );
				// Invoke blocks the worker until the conflict dialog closes.
				chemInfoArray = ( ChemistryInfo[] ) this.Invoke( scph, chemInfo );
			}
			catch( Exception ex )
			{
				// Any exception is swallowed and null returned, which ChemistryPostProcessing
				// treats the same as a cancelled dialog.
				ex.ToString();
			}
			return chemInfoArray;
		}

		/// <summary>
		/// Passes items with exactly one supplier through unchanged and sends every other item,
		/// including one with no suppliers, to the conflict dialog. Example: three items, one with
		/// two suppliers, yields the two simple items plus whatever the dialog returns for the
		/// third. A null answer aborts the whole import.
		/// </summary>
		private ChemistryInfo[] ChemistryPostProcessing( ChemistryInfo[] chemistries )
		{
			List<ChemistryInfo> itemsProcessed = new List<ChemistryInfo>();
			foreach( ChemistryInfo chemInfo in chemistries )
			{
				bool itemComplete = true;

				// existe mais de um fornecedor, o processamento não é directo
				if( chemInfo.Suppliers.Count == 1 )
				{
					itemComplete = false;
					itemsProcessed.Add( chemInfo );
				}

				if( itemComplete )
				{
					ChemistryInfo[] newChemInfo = this.SolveChemistryProblem( chemInfo );
					if( newChemInfo == null )
						throw new WebAnvisaException( "O inventário não pode ser importado sem resolver as dúvidas dos insumos." );
					else
						itemsProcessed.AddRange( newChemInfo );
				}
			}
			return itemsProcessed.ToArray();
		}

		private void ShowNoProductsMessage( object sender, EventArgs e )
		{
			MessageBox.Show( this, "Não foram encontrados medicamentos nem insumos cadastrados no seu inventário da ANVISA.\r\nVerifique se o seu inventário está finalizado ou se realmente foi feito um inventário do seu estabelecimento no site da ANVISA.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning );
		}

		/// <summary>
		/// BeginInvoke queues the line without waiting, so logging never stalls the worker; lines
		/// still appear in call order.
		/// </summary>
		private void WriteConsoleAsync( string line )
		{
			WriteConsoleHandler w = new WriteConsoleHandler( WriteConsole );
			BeginInvoke( w, line );
		}

		private void WriteConsole( string line )
		{
			txtResponse.AppendText( line + "\r\n" );
			// Moves the caret to the end so the newest line stays in view.
			txtResponse.Select( txtResponse.TextLength, 1 );
		}

		#endregion

		#region event functions
		private void DlgImportInventory_Load( object sender, EventArgs e )
		{
			// Subscribing before queueing the worker ensures the first trace lines are not lost.
			webAnvisa.OnTrace += new WebAnvisa.TraceHandler( webAnvisa_OnTrace );
			ThreadPool.QueueUserWorkItem( new WaitCallback( ImportProcess ) );
		}

		void webAnvisa_OnSelectEnterprise( object sender, WebAnvisa.EnterpriseArgs e )
		{
			// Invoke is synchronous, so SelectedEnterprise is set before webAnvisa continues.
			WebAnvisa.EnterpriseHandle handle = new WebAnvisa.EnterpriseHandle( this.webAnvisa_OnSelectEnterpriseUI );
			this.Invoke( handle, sender, e );
		}

		void webAnvisa_OnSelectEnterpriseUI( object sender, WebAnvisa.EnterpriseArgs e )
		{
			using( DlgEnterpriseSelection dlgEnterpriseSelection = new DlgEnterpriseSelection() )
			{
				// On cancel, SelectedEnterprise is left as webAnvisa supplied it.
				if( dlgEnterpriseSelection.ShowDialog( this, e.Enterprises ) == DialogResult.OK )
					e.SelectedEnterprise = dlgEnterpriseSelection.SelectedEnterprise;
			}
		}
		
		private void webAnvisa_OnTrace( string trace )
		{
			this.WriteConsoleAsync( trace );
		}
		#endregion

		#region IProgressController Members
		public void InitiateControl( IProgressControl progressControl )
		{
			mobjProgressControl = progressControl;
		}

		public void TerminateControl( IProgressControl progressControl )
		{
			mobjProgressControl = null;
		}
		#endregion

		#region Events

		private void tmrUpdate_Tick( object sender, EventArgs e )
		{
			// The timer is enabled from construction and polls on the UI thread; values are
			// truncated to long.
			if( mobjProgressControl != null )
			{
				prgProgress.Maximum = ( long ) mobjProgressControl.MaxProgress;
				prgProgress.Current = ( long ) mobjProgressControl.Progress;
			}
			else
			{
				prgProgress.Maximum = 0;
				prgProgress.Current = 0;
			}
		}
		#endregion
	}
}
