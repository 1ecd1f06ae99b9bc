/*
 * Lets the user send a date range of movements as an XML submission, save that XML to a file
 * instead, and view, inspect, resend or cancel past submissions. The send link, a resend from the
 * details panel and SendMessage each follow the same path. They put a TopMessage into
 * mobjCurrentMessage, may run the diagnostic dialog, serialize the message with GetXml and enqueue
 * an XmlNotification, then wait on a modal progress dialog. The NotificationSender singleton
 * reports the outcome through Sended or ExceptionOnSend. Those handlers persist the record and use
 * BeginInvoke to reach UpdateDialog, which finishes the dialog and reloads the grid.
 * mobjCurrentMessage and dlgSendMessage are the state those callbacks share with the UI code; the
 * save-to-file path uses neither and writes its record directly.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using System.Web;
using System.Text;
using System.Xml;
using System.IO;
using System.Reflection;

using Caldazo.Psicotropicos.Lib;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Notification;
using WinApp.Sections.Suggestions;
using Caldazo.Psicotropicos.Lib.XmlAdapters;
using WinApp.Backup;

namespace WinApp.Sections
{
	/// <summary>
	/// The content panels are added into pnlUserArea, which this class inherits from
	/// SectionControl, during InitializeComponent.
	/// </summary>
	public class SenderSectionControl : SectionControl
	{		
        /// <summary>
        /// Holds the progress dialog only while its ShowDialog call is running. UpdateDialog treats
        /// null as "nobody is waiting for a result" and does nothing.
        /// </summary>
        private DlgSendMessage dlgSendMessage;
        
        /// <summary>
        /// Shown inside mhcDetails. Its OnSendMovimentation event starts a resend of the selected
        /// row.
        /// </summary>
        private MovimentationDetailsControl mobjDetailsCtrl = new MovimentationDetailsControl();
        
        /// <summary>
        /// Shown inside mhcValidationErrors. Its ErrorsCount sets that panel's caption and decides
        /// which panel opens when an item is activated.
        /// </summary>
        private ValidationErrorControl mobjValidationErrorCtrl = new ValidationErrorControl();

        /// <summary>
        /// Both expandable containers, mhcDetails and mhcValidationErrors, are registered with this
        /// object in the constructor.
        /// </summary>
        private TalnoZa.MotionHiddenExclusiveExpansion mobjMotionExpansionEx = new TalnoZa.MotionHiddenExclusiveExpansion();

        /// <summary>
        /// The submission currently in flight. Each send path sets it before enqueuing.
        /// NotificationSender_Sended reads and stores it, and UpdateDialog clears it, as does the
        /// catch when the progress dialog throws.
        /// </summary>
        private Caldazo.Psicotropicos.Lib.DataObjects.TopMessage mobjCurrentMessage;
            
		private System.ComponentModel.IContainer components;
		private HeaderControl hdrHeader;
		private System.Windows.Forms.Panel pnlArea;		
		private System.Windows.Forms.Panel pnlMessages;
		private System.Windows.Forms.Panel pnlSendArea;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.LinkLabel lnkSendMessage;
        private TalnoZa.ListView.DataListView dlvMessages;
        private TalnoZa.MotionHiddenContainer mhcDetails;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.LinkLabel lnkSaveXml;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        public System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tlbtRemove;
        private TalnoZa.MotionHiddenContainer mhcValidationErrors;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.PictureBox pictureBox7;
        private System.Windows.Forms.PictureBox pictureBox8;
        private System.Windows.Forms.PictureBox pictureBox9;
        private System.Windows.Forms.PictureBox pictureBox10;
        private System.Windows.Forms.ImageList imageListIcon;
        
		#region construtor
        /// <summary>
        /// The designer fields used below are created by InitializeComponent, so every later step
        /// in this constructor depends on it running first.
        /// </summary>
        public SenderSectionControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();						
            
            // A resend requested from the details panel goes through the same send flow as the
            // send link, but with an already stored record.
            mobjDetailsCtrl.OnSendMovimentation += new EventHandler(mobjDetailsCtrl_OnSendMovimentation);

            mhcDetails.InnerControl = mobjDetailsCtrl;
            mhcValidationErrors.InnerControl = mobjValidationErrorCtrl;
            
            mobjMotionExpansionEx.Add(mhcDetails);
            mobjMotionExpansionEx.Add(mhcValidationErrors);
            
			// These singleton events fire for every notification sent through NotificationSender,
			// which is why both handlers act only when the notification is an XmlNotification.
			NotificationSender.Instance.ExceptionOnSend += new ExceptionHandler(NotificationSender_ExceptionOnSend);
			NotificationSender.Instance.Sended += new NotificationHandler(NotificationSender_Sended);
        
            // STATUS is named as the icon field over imageListIcon. dlvMessages_ItemFill also sets
            // each item's ImageIndex from the state it computes for the row.
            dlvMessages.IconField = "STATUS";
            dlvMessages.SmallImageList = imageListIcon;

            // Columns are keyed by field name. dlvMessages_ItemFill uses the three date keys to
            // rewrite those cells as dd/MM/yyyy.
            dlvMessages.AddColumnField("START_DATE", "Data de Inicio", 100);
            dlvMessages.AddColumnField("END_DATE", "Data de Fim", 100);
            dlvMessages.AddColumnField("SEND_DATE", "Data de Envio", 100);
            dlvMessages.AddColumnField("DRUGSTORE_CNPJ", "CNPJ", 100);
            dlvMessages.AddColumnField("EMPLOYEE_CPF", "CPF", 100);
            
            // Loads the grid at construction. The Load and VisibleChanged handlers reload it again
            // later.
            this.RefreshTable ();

            // The result is cast straight to ValidationIdleProcess, so the subscription on the
            // next line needs the process registered under "Validation" to be of that type.
            WinApp.IdleProcesses.ValidationIdleProcess objValidationIdleProc = 
                (WinApp.IdleProcesses.ValidationIdleProcess) NotificationSender.Instance.GetIdleProcesss("Validation");
            
            // Whenever validation state changes, the grid is reloaded through
            // objValidationIdleProc_OnValidationChanged, so row colours and icons stay current.
            objValidationIdleProc.OnValidationChanged += new WinApp.IdleProcesses.ValidationIdleProcess.ValidationHandler(objValidationIdleProc_OnValidationChanged);
            
            SuggestionsManager.Instance.RegisterSuggestion (new Suggestions.Suggestions.InsumoQuantidadeVendida());
		}

        /// <summary>
        /// Rebinds the grid to every stored submission, then calls the selection handler directly.
        /// The detail panels, Remove button and caption then follow whatever selection the rebind
        /// leaves, including none.
        /// </summary>
        private void RefreshTable ()
        {
            dlvMessages.DataSource = TopMessage.SelectAllToGridView ();
            dlvMessages_SelectedIndexChanged (dlvMessages, EventArgs.Empty);        
        }
		#endregion
        
		#region eventos
		/// <summary>
		/// Atualiza o Dialog de envio de notificações
		/// </summary>
		/// <param name="success"></param>
		/// <param name="message"></param>
		private delegate void UpdateDialogHandler (bool success, string message);
		/// <summary>
		/// Runs on the control's thread because every caller reaches it through BeginInvoke. When
		/// no progress dialog is open, the result is dropped.
		/// </summary>
		private void UpdateDialog (bool success, string message)
		{									
			if (dlgSendMessage != null)
			{
				// Enabling Close lets the user dismiss the modal dialog, which lets the waiting
				// ShowDialog call in the send path return.
				dlgSendMessage.CloseEnabled = true;
				dlgSendMessage.SendingState = success ? DlgSendMessage.SendingStates.Sucess : DlgSendMessage.SendingStates.Error;
				dlgSendMessage.Response = message;			
				// The message is cleared and the grid reloaded only once, so a later callback for
				// the same send finds no current message and skips the reload.
				if (mobjCurrentMessage != null)
                {
                    mobjCurrentMessage = null;
					RefreshTable ();
                }      
			}						
		}
		/// <summary>
		/// Runs in the notification sender's context. That is why the dialog update is posted with
		/// BeginInvoke instead of touching controls here.
		/// </summary>
		private void NotificationSender_Sended (NotificationArgs e)
		{
			if (e.Notification is XmlNotification)
			{    
                string strResposta = ((XmlNotification)e.Notification).Response;
                bool bNeedNetBackup = false;
                // Lower-cases the response and searches it for the acknowledgement phrase. For
                // example, a response containing "Arquivo Recebido Com Sucesso" matches and sets
                // the flag to true; any other response leaves it false.
                bNeedNetBackup = (strResposta.ToLower().IndexOf("arquivo recebido com sucesso") == -1) ? false : true ;
				// A new send resets the validation flags, so the record shows as waiting for fresh
				// validation instead of keeping a previous result.
				mobjCurrentMessage.Validated = false;
				mobjCurrentMessage.ValidationError = false;
				mobjCurrentMessage.Accepted = false;

				string strXml = strResposta;

                try
                {                
                    // Success is decided by whether a hash can be pulled from the response. The
                    // acknowledgement phrase checked above plays no part here.
                    string strEnvioAnvisaHash = TopMessage.ExtractHashFromResponse (strXml);
                    bool bSucces = !string.IsNullOrEmpty (strEnvioAnvisaHash);
                    
                    mobjCurrentMessage.SendResult = Encoding.UTF8.GetBytes (strXml);
                    mobjCurrentMessage.HasSuccess = bSucces;
                    // The hash starts empty so that a send without a hash is stored with none; it
                    // is filled in only on success.
                    mobjCurrentMessage.Hash = string.Empty;
                    mobjCurrentMessage.ValidationResponse = null;
					// An Id of 0 means the message has never been stored, so a first send inserts
					// it. A resend loads an existing record, so its Id is non-zero and the row is
					// updated instead.
					if( mobjCurrentMessage.Id == 0 )
						mobjCurrentMessage.Insert ();

					// On success, each movement table moves its rows in StartDate..EndDate under
					// this message's Id. This needs the Id assigned by the insert above, so the
					// insert must come first.
					if( bSucces )
					{
					    mobjCurrentMessage.Hash = strEnvioAnvisaHash;
					    Transfer.MoveToTopMessage (mobjCurrentMessage.Id, mobjCurrentMessage.StartDate, mobjCurrentMessage.EndDate);
					    Sell.MoveToTopMessage (mobjCurrentMessage.Id, mobjCurrentMessage.StartDate, mobjCurrentMessage.EndDate);
					    Purchase.MoveToTopMessage (mobjCurrentMessage.Id, mobjCurrentMessage.StartDate, mobjCurrentMessage.EndDate);
					    Lost.MoveToTopMessage (mobjCurrentMessage.Id, mobjCurrentMessage.StartDate, mobjCurrentMessage.EndDate);
                        mobjCurrentMessage.Update();
					}
					else
						mobjCurrentMessage.Update();
				}
                catch (Exception ex)
                {
                    // After an error, no network backup is made and the exception text is placed
                    // before the server response that the dialog shows.
                    bNeedNetBackup = false;
                    strResposta = ex.Message + "\r\n" + strResposta;
                }

                // A network backup is requested only when the acknowledgement phrase was found and
                // no exception occurred.
                if (bNeedNetBackup == true)
                {
                    NetBackupProvider ObjNetBackup = new NetBackupProvider();
                    ObjNetBackup.SendRequiredNetBackup();
                }

				// The dialog's success argument is bNeedNetBackup. The dialog therefore shows
				// success only when the phrase was found and storing did not throw, whatever the
				// hash check decided.
				this.BeginInvoke (new UpdateDialogHandler (UpdateDialog), new object [] {bNeedNetBackup, strResposta}  );
			}
		}

		/// <summary>
		/// A failed send changes nothing in storage and clears nothing. It only passes the
		/// exception message to the open dialog as an error.
		/// </summary>
		private void NotificationSender_ExceptionOnSend (NotificationArgs e, Exception ex)
		{
			if (e.Notification is XmlNotification)				
				this.BeginInvoke (new UpdateDialogHandler (UpdateDialog), new object [] {false, ex.Message});			
		}
		
		/// <summary>
		/// Draws an etched line along the top edge of the area panel to separate it from the
		/// header.
		/// </summary>
		private void pnlArea_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            ControlPaint.DrawBorder3D (e.Graphics, new Rectangle (0,0, pnlArea.Width, pnlArea.Height), Border3DStyle.Etched, Border3DSide.Top);
        }

        /// <summary>
        /// A shared paint handler, so it takes the panel from sender instead of referring to a
        /// named field.
        /// </summary>
        private void Panels_Paint (object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Panel objPanel = (Panel) sender;
            ControlPaint.DrawBorder3D (e.Graphics, new Rectangle (0, 0, objPanel.Width, objPanel.Height), Border3DStyle.Etched, Border3DSide.Top);        
        }
		#endregion

		#region envio
		/// <summary>
		/// Stamps the message with the current drugstore's CNPJ and employee CPF and today's send
		/// date. It then serializes the message and keeps the XML bytes on it, so the caller's
		/// object is changed as well as the string being returned.
		/// </summary>
		private string GetXml (TopMessage objTopMessage)
		{			
			StringBuilder strbMsg = new StringBuilder ();
			// A plain StringWriter reports UTF-16, and XmlTextWriter writes the writer's encoding
			// into the XML declaration. The wrapper makes that declaration say UTF-8, matching the
			// bytes stored in XMLFile.
			XmlTextWriter objXmlWritter = new XmlTextWriter (new StringWriterWithEncoding (strbMsg, Encoding.UTF8));
			objXmlWritter.Formatting = Formatting.Indented;
			
            objTopMessage.DrugstoreCNPJ	        = Singleton.CurrentDrugstore.Instance.CompanyCNPJ;
            objTopMessage.EmployeeCPF	        = Singleton.CurrentDrugstore.Instance.EmployeeCPF;
            // Only the date is stored; the time of day is dropped.
            objTopMessage.SendDate              = DateTime.Now.Date;

            MessageAdapter objXmlMessageAdapter = new MessageAdapter (objTopMessage);
            objXmlMessageAdapter.WriteXml(objXmlWritter);

            string strXml = strbMsg.ToString ();
            objTopMessage.XMLFile = Encoding.UTF8.GetBytes (strXml);            
                                   
            return strXml;
		}

        /// <summary>
        /// Builds the XML, then only enqueues the notification and returns at once. The result
        /// arrives later through the Sended or ExceptionOnSend handler.
        /// </summary>
        private void SendXmlNotification (string email, string password, Caldazo.Psicotropicos.Lib.DataObjects.TopMessage objTopMessage)
		{
            string xml = GetXml (objTopMessage);
            XmlNotification notification = new XmlNotification (email, password, xml);
			NotificationSender.Instance.EnqueueNotification( notification );
		}

        /// <summary>
        /// Envia uma mensagem de topo.
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        public void SendMessage (DateTime startDate, DateTime endDate)
        {
            // Public entry point for a given range that skips the date dialog, the pre-send checks
            // and the empty-range prompt. The diagnostic dialog opens without asking, but only
            // when the range has movements, and Cancel there stops the send.
            TopMessage objTopMessage = new TopMessage ();
            objTopMessage.StartDate = startDate;
            objTopMessage.EndDate	= endDate;
            
            mobjCurrentMessage = objTopMessage;
            
            if (mobjCurrentMessage == null)
                return;

            bool bolShowDiagnostic = TopMessage.HaveMovimentations (mobjCurrentMessage);
                        
            if (bolShowDiagnostic)
            {
                using (DlgDiagnosticStatus objDlgDiagnostic = new DlgDiagnosticStatus ())
                {
                    objDlgDiagnostic.Message = mobjCurrentMessage;                    
                    if (objDlgDiagnostic.ShowDialog () == DialogResult.Cancel)
                        return;
                }
            }

            // The send starts before the progress dialog opens. mobjCurrentMessage must already
            // hold the message, because the Sended handler writes its results into it.
            SendXmlNotification (Singleton.CurrentDrugstore.Instance.EmployeeEmail, Singleton.CurrentDrugstore.Instance.EmployeePassword, mobjCurrentMessage);

            // The field is assigned before ShowDialog so that UpdateDialog can find the dialog
            // while this call is blocked waiting for it to close.
            this.dlgSendMessage = new DlgSendMessage ();
            try
            {
                dlgSendMessage.ShowDialog ();
            }
            catch
            {
                mobjCurrentMessage = null;
            }
            finally
            {
                // Clearing the field after the dialog closes makes any later callback skip
                // UpdateDialog.
                dlgSendMessage = null;
            }                
        }
        
		#region controles
		/// <summary>
		/// Starts a new submission from the date of the last one, but refuses while any stored
		/// submission has errors or is still pending validation.
		/// </summary>
		private void lnkSendMessage_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{		
            if (ValidationUtils.HasErrorOrPendingMessages ())
            {
                MessageBox.Show (this, "Você possui movimentações com erro (em vermelho) ou aguardando validação (em verde).\r\nCorrija as movimentações com erro ou aguarde a ANVISA validar as movimentações enviadas.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
 
            if (Program.IsDrugstoreFormFilled (false, true))
            {
                if (MessageBox.Show (this, "Esta operação fará com que as ultimas movimentações sejam enviadas para a ANVISA.\nDeseja continuar?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // CreateTopMessage returns null when the date dialog is cancelled, the user
                    // declines a same-day warning, or an error is reported. Any of these ends the
                    // flow here.
                    mobjCurrentMessage = CreateTopMessage (true);
                
                    if (mobjCurrentMessage == null)
                        return;

                    bool bolShowDiagnostic = true;
                    
                    // When the range has no movements, the user must confirm an empty send; the
                    // default button is No. The pre-validation offer is skipped, since there would
                    // be nothing to check.
                    bool haveMovimentations = TopMessage.HaveMovimentations (mobjCurrentMessage);

                    if (!haveMovimentations)
                    {
                        bolShowDiagnostic = false;
                        if (MessageBox.Show (this, $"Não foram encontradas movimentações a partir do dia {mobjCurrentMessage.StartDate:dd/MM/yyyy} até o dia {mobjCurrentMessage.EndDate:dd/MM/yyyy}.\r\nSe realmente não foram cadastradas movimentações nestes dias, clique em 'Sim' para continuar o envio.", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
                            return;
                    }
                    
                    if (bolShowDiagnostic)
                    {
                        // Pre-validation is optional. Cancel in the diagnostic dialog aborts the
                        // whole send, while declining the offer sends without it.
                        if (MessageBox.Show (this, $"Deseja efetuar a pré-validação agora?\r\nIsto possibilita a identificação de possíveis erros sem aguardar o periodo de validação da ANVISA.", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            using (DlgDiagnosticStatus objDlgDiagnostic = new DlgDiagnosticStatus ())
                            {
                                objDlgDiagnostic.Message = mobjCurrentMessage;
                                if (objDlgDiagnostic.ShowDialog () == DialogResult.Cancel)
                                    return;
                            }
                        }
                    }
                    
                    // From here on, the flow is the same as in SendMessage: enqueue, then block on
                    // the progress dialog until the user closes it.
                    SendXmlNotification (Singleton.CurrentDrugstore.Instance.EmployeeEmail, Singleton.CurrentDrugstore.Instance.EmployeePassword, mobjCurrentMessage);
                    
                    this.dlgSendMessage = new DlgSendMessage ();
                    try
                    {
                        dlgSendMessage.ShowDialog ();
                    }
                    catch
                    {
                        mobjCurrentMessage = null;
                    }
                    finally
                    {
                        dlgSendMessage = null;
                    }                    
                }
            }
		}	

		/// <summary>
		/// Asks the user for a period whose start is seeded with the end date of the last stored
		/// submission, and returns a message carrying only those dates. It returns null on cancel,
		/// on a declined warning, or after showing an error.
		/// </summary>
		private TopMessage CreateTopMessage (bool getDateFromInternet)
		{			
			TopMessage objTopMessage = new TopMessage ();
			try
			{
                using (DlgDateSelection objDlgDate = new DlgDateSelection ())
                {
                    objDlgDate.GetDateFromInternet = getDateFromInternet; 
                    objDlgDate.StartDate = TopMessage.SelectLastEndDate ();

                    if (objDlgDate.ShowDialog () == DialogResult.Cancel)
                        return null;
					
					// Compares dates only, so a start date of today at any hour triggers the
					// warning. Answering No cancels the whole operation, not just this field.
					if( ( objDlgDate.StartDate.Date == DateTime.Now.Date ) &&
						( MessageBox.Show (this, "A ANVISA possui uma restrição quanto a data de inicio das movimentações ser o dia de hoje.\nDeseja continuar?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No ) )
							return null;

					if( ( objDlgDate.EndDate.Date == DateTime.Now.Date ) &&
						( MessageBox.Show (this, "A ANVISA possui uma restrição quanto a data de fim das movimentações ser o dia de hoje.\nDeseja continuar?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No ) )
							return null;


					objTopMessage.StartDate = objDlgDate.StartDate;
                    objTopMessage.EndDate	= objDlgDate.EndDate;                
                }                
                
                return objTopMessage;
            }
            catch  (ArgumentOutOfRangeException)
            {
                // An ArgumentOutOfRangeException from setting up or showing the date dialog is
                // reported with this fixed text about the first allowed send date, not with the
                // exception message.
                MessageBox.Show (this, "A confirmação do inventário (no programa) foi feita ontem ou já houve uma movimentação enviada hoje, sendo possível enviar a primeira movimentação apenas amanhã.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                MessageBox.Show (this, ex.Message , Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return null;
        }

        /// <summary>
        /// Writes the XML to a file the user picks, then stores it as a successful submission with
        /// no hash and no server response. After the warning shown first, these movements count as
        /// handled and are not sent through the program again.
        /// </summary>
        private void lnkSaveXml_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            if (!Program.IsDrugstoreFormFilled (false, true))
                return;

            if (MessageBox.Show (this, "Atenção!\n\nAs movimentações salvas em arquivo não poderão mais ser enviadas através do programa.\nDeseja continuar?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;

            // Passing false means the date dialog does not take the date from the internet,
            // because this path is meant for users without a connection.
            TopMessage objTopMessage = CreateTopMessage (false);
            
            if (objTopMessage == null)
                return;            
                        
            using (SaveFileDialog fileDlg = new SaveFileDialog ())
            {
                fileDlg.AddExtension = true;
                fileDlg.Filter = "Arquivos XML (*.xml)|*.xml|Todos os Arquivos (*.*)|*.*";
                fileDlg.DefaultExt = "*.xml";
                if (fileDlg.ShowDialog () == DialogResult.OK)
                {
                    string strFileName = fileDlg.FileName;
                    try
                    {
                        // GetXml also stamps the CNPJ, CPF and send date onto the message before
                        // it is inserted below.
                        string strXml = GetXml (objTopMessage);
                        using (StreamWriter objWriter = new StreamWriter (fileDlg.FileName))                                                
                            objWriter.Write (strXml);
                       
                        // The record is given fixed result text and marked successful. It is
                        // inserted to obtain an Id, and only then are the movement rows in its
                        // range moved under that Id.
                        objTopMessage.SendResult = Encoding.UTF8.GetBytes ("Arquivo XML salvo em disco.");
                        objTopMessage.XMLFile = Encoding.UTF8.GetBytes (strXml);
                        objTopMessage.HasSuccess = true;
                        
						objTopMessage.Insert ();
						Transfer.MoveToTopMessage (objTopMessage.Id, objTopMessage.StartDate, objTopMessage.EndDate);
						Sell.MoveToTopMessage (objTopMessage.Id, objTopMessage.StartDate, objTopMessage.EndDate);
						Purchase.MoveToTopMessage (objTopMessage.Id, objTopMessage.StartDate, objTopMessage.EndDate);
						Lost.MoveToTopMessage (objTopMessage.Id, objTopMessage.StartDate, objTopMessage.EndDate);

                        MessageBox.Show (this, "Arquivo XML salvo com sucesso.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show (this, ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    finally
                    {
                        // The grid is reloaded even after an error, because the failure may have
                        // come after the insert or after some of the moves.
                        RefreshTable ();
                    }
    
                }
            }
        }      
        #endregion

        #endregion
        /// <summary>
        /// Colours each row by its validation state and picks its icon. NotSended and NotAccepted
        /// share index 2; Saved, Old and Processed use 3, 4 and 5.
        /// </summary>
        private void dlvMessages_ItemFill(object sender, TalnoZa.ListView.DataListViewArgs e)
        {
            try
            {
                e.Item.BackColor = ValidationUtils.GetValidationColor (e.Row);
                switch (ValidationUtils.GetMessageState (e.Row))
                {
                    case ValidationUtils.MessageStates.Accepted:
                        e.Item.ImageIndex = 0;
                        break;
                    case ValidationUtils.MessageStates.Sended:
                        e.Item.ImageIndex = 1;
                        break;
                    case ValidationUtils.MessageStates.NotSended:
                        e.Item.ImageIndex = 2;
                        break;
                    case ValidationUtils.MessageStates.NotAccepted:
                        e.Item.ImageIndex = 2;
                        break;
                    case ValidationUtils.MessageStates.Saved:
                        e.Item.ImageIndex = 3;
                        break;
                    case ValidationUtils.MessageStates.Old:
                        e.Item.ImageIndex = 4;
                        break;
                    case ValidationUtils.MessageStates.Processed:
                        e.Item.ImageIndex = 5;
                        break;
                }
                // Date cells are blanked first, so a null date shows as empty. Non-null dates are
                // rewritten as dd/MM/yyyy, for example 2024-03-05 becomes 05/03/2024.
                e.Item.SubItems["START_DATE"].Text = string.Empty;
                e.Item.SubItems["END_DATE"].Text = string.Empty;
                e.Item.SubItems["SEND_DATE"].Text = string.Empty;
                if (!e.Row.IsNull ("START_DATE"))
                    e.Item.SubItems["START_DATE"].Text = Convert.ToDateTime (e.Row ["START_DATE"]).ToString ("dd/MM/yyyy");
                if (!e.Row.IsNull ("END_DATE"))
                    e.Item.SubItems["END_DATE"].Text = Convert.ToDateTime (e.Row ["END_DATE"]).ToString ("dd/MM/yyyy");
                if (!e.Row.IsNull ("SEND_DATE"))
                    e.Item.SubItems["SEND_DATE"].Text = Convert.ToDateTime (e.Row ["SEND_DATE"]).ToString ("dd/MM/yyyy");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Each item's Tag holds its source DataRow. Both inner controls get that row, and Remove
        /// is enabled unless the row is Sended or Accepted. With no selection, everything resets to
        /// its empty state.
        /// </summary>
        private void dlvMessages_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (dlvMessages.SelectedItems.Count > 0)
            {
                mobjDetailsCtrl.Row = (DataRow) dlvMessages.SelectedItems [0].Tag;
                mobjValidationErrorCtrl.Row = (DataRow) dlvMessages.SelectedItems [0].Tag;
                tlbtRemove.Enabled = true;
                switch (ValidationUtils.GetMessageState (mobjDetailsCtrl.Row))
                {
                    case ValidationUtils.MessageStates.Sended:
                    case ValidationUtils.MessageStates.Accepted:
                        tlbtRemove.Enabled = false;
                        break;
                }
                // The error caption reads ErrorsCount, which the validation control takes from the
                // row assigned just above. The row must therefore be set before this line.
                if (mobjValidationErrorCtrl.ErrorsCount > 0)
                    mhcValidationErrors.Caption = String.Format ("Existem {0} Erros de Validação Neste Envio...", mobjValidationErrorCtrl.ErrorsCount);
                else
                    mhcValidationErrors.Caption = String.Format ("Sem Erros de Validação...", mobjValidationErrorCtrl.ErrorsCount);
                dlvMessages.Focus (); 
            }
            else
            {
                mobjDetailsCtrl.Row = null;
                mobjValidationErrorCtrl.Row = null;
                tlbtRemove.Enabled = false;
                mhcValidationErrors.Caption = "Erros de Validação...";
            }
        }

        /// <summary>
        /// Activating an item opens the validation errors panel when the row has errors, and the
        /// details panel otherwise. A panel that is already open is left as it is.
        /// </summary>
        private void dlvMessages_ItemActivate(object sender, EventArgs e)
        {
            if (mobjValidationErrorCtrl.ErrorsCount > 0)
            {
                if (!mhcValidationErrors.Expanded)
                    mhcValidationErrors.Expanded = true;
            }
            else
                if (!mhcDetails.Expanded)
                    mhcDetails.Expanded = true;
        }

        /// <summary>
        /// Removes the selected submission after OnRowRemoved confirms and deletes it, then selects
        /// the item that slid into the same position, or the last item. For example, removing index
        /// 2 of 3 items leaves 2 items; index 2 is out of range, so index 1 is selected.
        /// </summary>
        private void tlbtRemove_Click(object sender, EventArgs e)
        {
            if (dlvMessages.SelectedItems.Count > 0)
            {
                ListViewItem objItem = dlvMessages.SelectedItems [0];
                if (OnRowRemoved ((DataRow) objItem.Tag))
                {
                    int idx = objItem.Index;
                    objItem.Remove ();
                    if ( dlvMessages.Items.Count > 0 )
                    {
                        if ( idx < dlvMessages.Items.Count )
                            dlvMessages.Items [idx].Selected = true;
                        else
                            dlvMessages.Items [dlvMessages.Items.Count - 1].Selected = true;
                    }
                }
            }
        }
        /// <summary>
        /// Returns true only when a row was given, the user confirmed, and deleting the record with
        /// that row's "id" succeeded. A refusal or a failed delete returns false, so the list item
        /// stays.
        /// </summary>
        private bool OnRowRemoved (DataRow dataRow)
        {
            if ((dataRow != null) && MessageBox.Show (this, String.Format ("Você deseja cancelar o envio ?"), Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                TopMessage objTopMessage = new TopMessage (Convert.ToInt64 (dataRow ["id"]));
                try
                {
                    objTopMessage.Delete ();
                    return true;
                }
                catch (Exception ex)
                {
                    ex.ToString ();
                    MessageBox.Show (this, String.Format ("Não foi possivel cancelar esse envio", MessageBoxButtons.OK, MessageBoxIcon.Information));
                }
            }
            return false;
        }
        /// <summary>
        /// Resends the submission selected in the details panel. It loads the stored record by ID,
        /// so the Sended handler updates that row instead of inserting a new one.
        /// </summary>
        private void mobjDetailsCtrl_OnSendMovimentation(object sender, EventArgs e)
        {
            if (mobjDetailsCtrl.Row != null)
            {
                if (Program.IsDrugstoreFormFilled (false, true))
                {
                    if (MessageBox.Show (this, "Esta operação fará com que as movimentações sejam reenviadas.\nDeseja continuar?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // The period comes from the stored record, so unlike the send link, no
                        // date dialog or same-day check runs here.
                        mobjCurrentMessage = new TopMessage (Convert.ToInt64 (mobjDetailsCtrl.Row ["ID"]));
                    
                        if (mobjCurrentMessage == null)
                            return;

                        bool bolShowDiagnostic = true;
                        
                        bool haveMovimentations = TopMessage.HaveMovimentations (mobjCurrentMessage);

                        if (!haveMovimentations)
                        {
                            bolShowDiagnostic = false;
                        
                            if (MessageBox.Show (this, $"Não foram encontradas movimentações a partir do dia {mobjCurrentMessage.StartDate:dd/MM/yyyy} até o dia {mobjCurrentMessage.EndDate:dd/MM/yyyy}.\r\nSe realmente não foram cadastradas movimentações nestes dias, clique em 'Sim' para continuar o envio.", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
                                return;
                        }

                        if (bolShowDiagnostic)
                        {
                                if (MessageBox.Show (this, $"Deseja efetuar a pré-validação agora?\r\nIsto possibilita a identificação de possíveis erros sem aguardar o periodo de validação da ANVISA.", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                using (DlgDiagnosticStatus objDlgDiagnostic = new DlgDiagnosticStatus ())
                                {
                                    objDlgDiagnostic.Message = mobjCurrentMessage;
                                    if (objDlgDiagnostic.ShowDialog () == DialogResult.Cancel)
                                        return;
                                }
                            }
                        }
                        
                        SendXmlNotification (Singleton.CurrentDrugstore.Instance.EmployeeEmail, Singleton.CurrentDrugstore.Instance.EmployeePassword, mobjCurrentMessage);
                    
                        this.dlgSendMessage = new DlgSendMessage ();
                        try
                        {
                            dlgSendMessage.ShowDialog ();
                        }
                        catch
                        {
                            mobjCurrentMessage = null;
                        }
                        finally
                        {
                            dlgSendMessage = null;
                        } 
                    }
                }
            }
        }

        /// <summary>
        /// Reloads on load, so the grid reflects data that changed after the constructor ran.
        /// </summary>
        private void SenderSectionControl_Load(object sender, EventArgs e)
        {
            RefreshTable ();
        }
        /// <summary>
        /// Called from the validation process. BeginInvoke posts the reload to the control's
        /// thread; its exception, for example when the window handle does not yet exist, is
        /// swallowed, and that update is simply skipped.
        /// </summary>
        private void objValidationIdleProc_OnValidationChanged ()
        {
            try
            {
                this.BeginInvoke (new MethodInvoker (UpdateForValidation));
            }
            catch { }
        }
        private void UpdateForValidation ()
        {
            RefreshTable ();
        }

        /// <summary>
        /// Reloads each time the section becomes visible, picking up submissions stored while
        /// another section was shown.
        /// </summary>
        private void SenderSectionControl_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible == true)
                RefreshTable ();
        }

        /// <summary>
        /// Runs the same checks and date selection as the send link, then only the diagnostic
        /// dialog. Nothing is enqueued or stored; an empty range stops with a warning, and the
        /// success box appears unless the dialog is cancelled.
        /// </summary>
        public void RunPreValidation ()
        {
            if (ValidationUtils.HasErrorOrPendingMessages ())
            {
                MessageBox.Show (this, "Você possui movimentações com erro (em vermelho) ou aguardando validação (em verde).\r\nCorrija as movimentações com erro ou aguarde a ANVISA validar as movimentações enviadas para efetuar a pré-validação.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
 
            if (Program.IsDrugstoreFormFilled (false, true))
            {
                // Leaves the chosen period in mobjCurrentMessage even though nothing is sent; the
                // next send path overwrites it.
                mobjCurrentMessage = CreateTopMessage (true);
                
                if (mobjCurrentMessage == null)
                    return;

                bool haveMovimentations = TopMessage.HaveMovimentations (mobjCurrentMessage);

                if (!haveMovimentations)
                {
                    MessageBox.Show (this, $"Não foram encontradas movimentações a partir do dia {mobjCurrentMessage.StartDate:dd/MM/yyyy} até o dia {mobjCurrentMessage.EndDate:dd/MM/yyyy} para efetuar a pré-validação.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                
                using (DlgDiagnosticStatus objDlgDiagnostic = new DlgDiagnosticStatus ())
                {
                    objDlgDiagnostic.Message = mobjCurrentMessage;
                    if (objDlgDiagnostic.ShowDialog () == DialogResult.Cancel)
                        return;
                                
                    MessageBox.Show ($"Sucesso!\r\nAs movimentações do dia {mobjCurrentMessage.StartDate:dd/MM/yyyy} até o dia {mobjCurrentMessage.EndDate:dd/MM/yyyy} passaram na pré-validação.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

		#region codigo gerado pelo visual studio
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{			
			// components owns imageListIcon, which InitializeComponent creates through it, so the
			// image list is released here.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container ();
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem ("");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (SenderSectionControl));
            this.pnlArea = new System.Windows.Forms.Panel ();
            this.pnlMessages = new System.Windows.Forms.Panel ();
            this.dlvMessages = new TalnoZa.ListView.DataListView ();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip ();
            this.tlbtRemove = new System.Windows.Forms.ToolStripButton ();
            this.mhcValidationErrors = new TalnoZa.MotionHiddenContainer ();
            this.mhcDetails = new TalnoZa.MotionHiddenContainer ();
            this.pnlSendArea = new System.Windows.Forms.Panel ();
            this.pictureBox7 = new System.Windows.Forms.PictureBox ();
            this.pictureBox8 = new System.Windows.Forms.PictureBox ();
            this.pictureBox9 = new System.Windows.Forms.PictureBox ();
            this.pictureBox10 = new System.Windows.Forms.PictureBox ();
            this.label7 = new System.Windows.Forms.Label ();
            this.label6 = new System.Windows.Forms.Label ();
            this.label5 = new System.Windows.Forms.Label ();
            this.label4 = new System.Windows.Forms.Label ();
            this.label3 = new System.Windows.Forms.Label ();
            this.pictureBox2 = new System.Windows.Forms.PictureBox ();
            this.pictureBox1 = new System.Windows.Forms.PictureBox ();
            this.label2 = new System.Windows.Forms.Label ();
            this.label1 = new System.Windows.Forms.Label ();
            this.lnkSaveXml = new System.Windows.Forms.LinkLabel ();
            this.lnkSendMessage = new System.Windows.Forms.LinkLabel ();
            this.hdrHeader = new WinApp.Sections.HeaderControl ();
            this.imageListIcon = new System.Windows.Forms.ImageList (this.components);
            this.pnlUserArea.SuspendLayout ();
            this.pnlArea.SuspendLayout ();
            this.pnlMessages.SuspendLayout ();
            this.toolStrip1.SuspendLayout ();
            this.pnlSendArea.SuspendLayout ();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).BeginInit ();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).BeginInit ();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).BeginInit ();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox10)).BeginInit ();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit ();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit ();
            this.SuspendLayout ();
            // 
            // pnlUserArea
            // 
            this.pnlUserArea.Controls.Add (this.pnlArea);
            this.pnlUserArea.Controls.Add (this.hdrHeader);
            this.pnlUserArea.Size = new System.Drawing.Size (681, 476);
            // 
            // pnlArea
            // 
            this.pnlArea.Controls.Add (this.pnlMessages);
            this.pnlArea.Controls.Add (this.toolStrip1);
            this.pnlArea.Controls.Add (this.mhcValidationErrors);
            this.pnlArea.Controls.Add (this.mhcDetails);
            this.pnlArea.Controls.Add (this.pnlSendArea);
            this.pnlArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlArea.Location = new System.Drawing.Point (0, 73);
            this.pnlArea.Name = "pnlArea";
            this.pnlArea.Padding = new System.Windows.Forms.Padding (0, 3, 0, 0);
            this.pnlArea.Size = new System.Drawing.Size (681, 403);
            this.pnlArea.TabIndex = 1;
            this.pnlArea.Paint += new System.Windows.Forms.PaintEventHandler (this.pnlArea_Paint);
            // 
            // pnlMessages
            // 
            this.pnlMessages.Controls.Add (this.dlvMessages);
            this.pnlMessages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMessages.Location = new System.Drawing.Point (0, 224);
            this.pnlMessages.Name = "pnlMessages";
            this.pnlMessages.Size = new System.Drawing.Size (681, 179);
            this.pnlMessages.TabIndex = 1;
            this.pnlMessages.Paint += new System.Windows.Forms.PaintEventHandler (this.Panels_Paint);
            // 
            // dlvMessages
            // 
            this.dlvMessages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dlvMessages.FullRowSelect = true;
            this.dlvMessages.Items.AddRange (new System.Windows.Forms.ListViewItem [] {
            listViewItem1});
            this.dlvMessages.Location = new System.Drawing.Point (0, 0);
            this.dlvMessages.MultiSelect = false;
            this.dlvMessages.Name = "dlvMessages";
            this.dlvMessages.Size = new System.Drawing.Size (681, 179);
            this.dlvMessages.TabIndex = 0;
            this.dlvMessages.UseCompatibleStateImageBehavior = false;
            this.dlvMessages.View = System.Windows.Forms.View.Details;
            this.dlvMessages.ItemActivate += new System.EventHandler (this.dlvMessages_ItemActivate);
            this.dlvMessages.ItemFill += new TalnoZa.ListView.DataListViewHandler (this.dlvMessages_ItemFill);
            this.dlvMessages.SelectedIndexChanged += new System.EventHandler (this.dlvMessages_SelectedIndexChanged);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange (new System.Windows.Forms.ToolStripItem [] {
            this.tlbtRemove});
            this.toolStrip1.Location = new System.Drawing.Point (0, 199);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size (681, 25);
            this.toolStrip1.TabIndex = 3;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tlbtRemove
            // 
            this.tlbtRemove.Enabled = false;
            this.tlbtRemove.Image = ((System.Drawing.Image)(resources.GetObject ("tlbtRemove.Image")));
            this.tlbtRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlbtRemove.Name = "tlbtRemove";
            this.tlbtRemove.Size = new System.Drawing.Size (74, 22);
            this.tlbtRemove.Text = "&Remover";
            this.tlbtRemove.Click += new System.EventHandler (this.tlbtRemove_Click);
            // 
            // mhcValidationErrors
            // 
            this.mhcValidationErrors.Caption = "Erros de Validação...";
            this.mhcValidationErrors.Dock = System.Windows.Forms.DockStyle.Top;
            this.mhcValidationErrors.Expanded = false;
            this.mhcValidationErrors.InnerControl = null;
            this.mhcValidationErrors.Location = new System.Drawing.Point (0, 178);
            this.mhcValidationErrors.Name = "mhcValidationErrors";
            this.mhcValidationErrors.Padding = new System.Windows.Forms.Padding (0, 20, 0, 0);
            this.mhcValidationErrors.Size = new System.Drawing.Size (681, 21);
            this.mhcValidationErrors.TabIndex = 4;
            // 
            // mhcDetails
            // 
            this.mhcDetails.Caption = "Detalhes do Envio...";
            this.mhcDetails.Dock = System.Windows.Forms.DockStyle.Top;
            this.mhcDetails.Expanded = false;
            this.mhcDetails.InnerControl = null;
            this.mhcDetails.Location = new System.Drawing.Point (0, 158);
            this.mhcDetails.Name = "mhcDetails";
            this.mhcDetails.Padding = new System.Windows.Forms.Padding (0, 20, 0, 0);
            this.mhcDetails.Size = new System.Drawing.Size (681, 20);
            this.mhcDetails.TabIndex = 2;
            // 
            // pnlSendArea
            // 
            this.pnlSendArea.Controls.Add (this.pictureBox7);
            this.pnlSendArea.Controls.Add (this.pictureBox8);
            this.pnlSendArea.Controls.Add (this.pictureBox9);
            this.pnlSendArea.Controls.Add (this.pictureBox10);
            this.pnlSendArea.Controls.Add (this.label7);
            this.pnlSendArea.Controls.Add (this.label6);
            this.pnlSendArea.Controls.Add (this.label5);
            this.pnlSendArea.Controls.Add (this.label4);
            this.pnlSendArea.Controls.Add (this.label3);
            this.pnlSendArea.Controls.Add (this.pictureBox2);
            this.pnlSendArea.Controls.Add (this.pictureBox1);
            this.pnlSendArea.Controls.Add (this.label2);
            this.pnlSendArea.Controls.Add (this.label1);
            this.pnlSendArea.Controls.Add (this.lnkSaveXml);
            this.pnlSendArea.Controls.Add (this.lnkSendMessage);
            this.pnlSendArea.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlSendArea.Location = new System.Drawing.Point (0, 3);
            this.pnlSendArea.Name = "pnlSendArea";
            this.pnlSendArea.Padding = new System.Windows.Forms.Padding (0, 2, 0, 0);
            this.pnlSendArea.Size = new System.Drawing.Size (681, 155);
            this.pnlSendArea.TabIndex = 0;
            // 
            // pictureBox7
            // 
            this.pictureBox7.Image = ((System.Drawing.Image)(resources.GetObject ("pictureBox7.Image")));
            this.pictureBox7.Location = new System.Drawing.Point (381, 63);
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.Size = new System.Drawing.Size (18, 17);
            this.pictureBox7.TabIndex = 32;
            this.pictureBox7.TabStop = false;
            // 
            // pictureBox8
            // 
            this.pictureBox8.Image = ((System.Drawing.Image)(resources.GetObject ("pictureBox8.Image")));
            this.pictureBox8.Location = new System.Drawing.Point (381, 46);
            this.pictureBox8.Name = "pictureBox8";
            this.pictureBox8.Size = new System.Drawing.Size (18, 17);
            this.pictureBox8.TabIndex = 31;
            this.pictureBox8.TabStop = false;
            // 
            // pictureBox9
            // 
            this.pictureBox9.Image = ((System.Drawing.Image)(resources.GetObject ("pictureBox9.Image")));
            this.pictureBox9.Location = new System.Drawing.Point (381, 29);
            this.pictureBox9.Name = "pictureBox9";
            this.pictureBox9.Size = new System.Drawing.Size (18, 17);
            this.pictureBox9.TabIndex = 30;
            this.pictureBox9.TabStop = false;
            // 
            // pictureBox10
            // 
            this.pictureBox10.Image = ((System.Drawing.Image)(resources.GetObject ("pictureBox10.Image")));
            this.pictureBox10.Location = new System.Drawing.Point (381, 12);
            this.pictureBox10.Name = "pictureBox10";
            this.pictureBox10.Size = new System.Drawing.Size (18, 17);
            this.pictureBox10.TabIndex = 29;
            this.pictureBox10.TabStop = false;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point (405, 65);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size (172, 13);
            this.label7.TabIndex = 28;
            this.label7.Text = "Movimentações Salvas em Arquivo";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point (405, 48);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size (136, 13);
            this.label6.TabIndex = 26;
            this.label6.Text = "Movimentações Recusadas";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point (405, 31);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size (114, 13);
            this.label5.TabIndex = 25;
            this.label5.Text = "Aguardando Validação";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point (405, 14);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size (119, 13);
            this.label4.TabIndex = 24;
            this.label4.Text = "Movimentações Aceitas";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font ("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point (64, 132);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size (290, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "(Apenas para usuários que não possuem internet)";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject ("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point (10, 77);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size (48, 48);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox2.TabIndex = 3;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject ("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point (10, 16);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size (48, 48);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point (64, 93);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size (255, 59);
            this.label2.TabIndex = 1;
            this.label2.Text = "Clique no link acima para salvar as ultimas movimentações em arquivo para ser env" +
                "iado pelo site da anvisa.";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point (64, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size (227, 34);
            this.label1.TabIndex = 1;
            this.label1.Text = "Clique no link acima para enviar as ultimas movimentações registradas para a ANV" +
                "ISA.";
            // 
            // lnkSaveXml
            // 
            this.lnkSaveXml.AutoSize = true;
            this.lnkSaveXml.Location = new System.Drawing.Point (64, 77);
            this.lnkSaveXml.Name = "lnkSaveXml";
            this.lnkSaveXml.Size = new System.Drawing.Size (239, 13);
            this.lnkSaveXml.TabIndex = 0;
            this.lnkSaveXml.TabStop = true;
            this.lnkSaveXml.Text = "Salvar XML de novas movimentações em arquivo";
            this.lnkSaveXml.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler (this.lnkSaveXml_LinkClicked);
            // 
            // lnkSendMessage
            // 
            this.lnkSendMessage.AutoSize = true;
            this.lnkSendMessage.Location = new System.Drawing.Point (64, 16);
            this.lnkSendMessage.Name = "lnkSendMessage";
            this.lnkSendMessage.Size = new System.Drawing.Size (224, 13);
            this.lnkSendMessage.TabIndex = 0;
            this.lnkSendMessage.TabStop = true;
            this.lnkSendMessage.Text = "Enviar e salvar XML de novas movimentações";
            this.lnkSendMessage.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler (this.lnkSendMessage_LinkClicked);
            // 
            // hdrHeader
            // 
            this.hdrHeader.BackColor = System.Drawing.Color.Transparent;
            this.hdrHeader.Description = "Nesta seção você envia as movimentações registradas para o SNGPC da ANVISA.";
            this.hdrHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.hdrHeader.Image = ((System.Drawing.Image)(resources.GetObject ("hdrHeader.Image")));
            this.hdrHeader.Location = new System.Drawing.Point (0, 0);
            this.hdrHeader.Name = "hdrHeader";
            this.hdrHeader.Size = new System.Drawing.Size (681, 73);
            this.hdrHeader.TabIndex = 0;
            this.hdrHeader.Title = "Envio das Movimentações";
            // 
            // imageListIcon
            // 
            this.imageListIcon.Images.AddStrip ((System.Drawing.Image)(resources.GetObject ("imageListIcon.ImageStream")));
            this.imageListIcon.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListIcon.Images.SetKeyName (0, "accepted-16.png");
            this.imageListIcon.Images.SetKeyName (1, "waiting-16.png");
            this.imageListIcon.Images.SetKeyName (2, "rejected-16.png");
            this.imageListIcon.Images.SetKeyName (3, "xmlsaved-16.png");
            this.imageListIcon.Images.SetKeyName (4, "processed-16.png");
            // 
            // SenderSectionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF (6F, 13F);
            this.Font = new System.Drawing.Font ("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "SenderSectionControl";
            this.Size = new System.Drawing.Size (681, 476);
            this.Load += new System.EventHandler (this.SenderSectionControl_Load);
            this.VisibleChanged += new System.EventHandler (this.SenderSectionControl_VisibleChanged);
            this.pnlUserArea.ResumeLayout (false);
            this.pnlArea.ResumeLayout (false);
            this.pnlArea.PerformLayout ();
            this.pnlMessages.ResumeLayout (false);
            this.toolStrip1.ResumeLayout (false);
            this.toolStrip1.PerformLayout ();
            this.pnlSendArea.ResumeLayout (false);
            this.pnlSendArea.PerformLayout ();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).EndInit ();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).EndInit ();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).EndInit ();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox10)).EndInit ();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit ();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit ();
            this.ResumeLayout (false);

		}
		#endregion 
		#endregion

        /// <summary>
        /// A StringWriter that reports a chosen encoding. Its characters still accumulate in the
        /// given StringBuilder; only the declared encoding changes.
        /// </summary>
        private class StringWriterWithEncoding : StringWriter
        {
            private Encoding mobjEncoding;
            public StringWriterWithEncoding (StringBuilder stringBuilder, Encoding encoding)
                : base (stringBuilder)
            {
                // A null encoding is rejected here, so the Encoding property never returns null.
                if (encoding == null)
                    throw new ArgumentNullException ("encoding");
                mobjEncoding = encoding;
            }
            public override Encoding Encoding
            {
                get { return mobjEncoding; }
            }
        }
	}
}
