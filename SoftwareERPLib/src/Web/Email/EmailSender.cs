/*
 * Builds and sends plain-text notification e-mails about customers, license requests and
 * purchases. Each public or internal method loads the records it needs (customer, product,
 * company, purchase), fills a Portuguese body with string.Format and passes it to Send. Send
 * delivers the message over SMTP, using the host, port and password from application settings.
 * When a customer's stored password is empty, GenerateNumericPassword creates one, and Update
 * saves it before it is mailed. Purchase e-mails carry links whose KEY parameter is the encrypted
 * purchase ID.
 */
using System ;
using System.Net.Mail ;
using System.Security.Cryptography ;
using SoftwareERP.Lib.DataObjects ;

using ControlsLib.WebControls ;

using SoftwareERPLib.Security ;

using System.Data ;


namespace SoftwareERP.Lib.Web.Email
{
	/// <summary>
	/// Classe responsável pelas funções de envio de e-mail 
	/// </summary>
	public class EmailSender
	{
		public EmailSender()
		{
		}

		#region Geral
		/// <summary>
		/// Envia e-mail para o endereço indicado
		/// </summary>
		/// <param name="strEmailTo">e-mail do destinatário</param>
		/// <param name="strEmailFrom">e-mail do remetente</param>
		/// <param name="strSubject">Assunto</param>
		/// <param name="strBody">Corpo do e-mail</param>
		public static void Send(string strEmailTo, string strEmailFrom, string strSubject , string strBody)
		{
			// The MailAddress constructors run outside the try, so an empty or malformed sender or
			// recipient address throws to the caller instead of being swallowed below.
			MailAddress fromAddress = new MailAddress(strEmailFrom);
			MailAddress toAddress = new MailAddress(strEmailTo);

			try
			{
				MailMessage oMail = new MailMessage(fromAddress,toAddress);

				oMail.Subject = strSubject;
				oMail.Body =strBody;
				// Every message also gets this fixed blind copy, and callers have no way to turn
				// it off.
				oMail.Bcc.Add("copy@company.example");

				SmtpClient mySmtp = new SmtpClient (Properties.Settings.Default.SmtpHost, Properties.Settings.Default.SmtpPort);
				// The SMTP login uses a fixed account name with the password from settings,
				// independent of strEmailFrom, so the From header can differ from the
				// authenticated account.
				System.Net.NetworkCredential myCredential = new System.Net.NetworkCredential("info@company.example",Properties.Settings.Default.SmtpPassword);
				mySmtp.UseDefaultCredentials=false;
				mySmtp.Credentials = (System.Net.ICredentialsByHost)myCredential;


				mySmtp.Send(oMail);

			}
			catch(Exception ex)
			{
				// Any failure while building or sending is caught here and its text is discarded,
				// so Send returns normally whether or not the mail went out.
				ex.ToString();
			}
		}

		/// <summary>
		/// Gera uma senha numérica de seis dígitos
		/// </summary>
		private static string GenerateNumericPassword()
		{
			// Four random bytes from the cryptographic generator become one unsigned 32-bit value.
			byte[] bytes = new byte[4];
			using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
			{
				rng.GetBytes(bytes);
			}
			// The remainder modulo 1,000,000 keeps the last six decimal digits, and "000000" pads
			// with leading zeros, e.g. 1234567 gives "234567" and 42 gives "000042".
			return (BitConverter.ToUInt32(bytes, 0) % 1000000).ToString("000000");
		}
		#endregion
		
		#region Customer
		/// <summary>
		/// Mails a customer their password, first creating a six-digit one if the stored password
		/// is empty.
		/// </summary>
		public static void SendPassword(long lngCustomerID)
		{

			Customer myCustomer = new Customer(lngCustomerID);
			if (myCustomer.Password == String.Empty)
			{
				myCustomer.Password = GenerateNumericPassword();
			}
			// Update runs on every call, so a newly generated password is stored before the e-mail
			// reveals it.
			myCustomer.Update(); 
			
			string strBody = string.Format("\r\n{0},\r\n\r\nConforme solicitado, sua senha é : {1}\r\n\r\nAtt,\r\nEquipe Exemplo Sistemas\r\n                            ", myCustomer.Name ,myCustomer.Password);
			Send(myCustomer.Email , "info@company.example","Solicitação de senha", strBody);
		}
		#endregion

		#region Products
		/// <summary>
		/// Envia e-mail para o usuário solicitando a liberação da instalação das licenças
		/// </summary>
		/// <param name="lngCustomerID"></param>
		/// <param name="lngProductID"></param>
		public static void  SendRequestEnableMachineLicense(long lngCustomerID, long lngProductID , string strEnableMachineLicenseUrl , string strName , string strEmail , string strInfo)
		{
			// The mail goes to the license owner, not to the requester, and is sent from the
			// e-mail address of the company that owns the product. The requester's name, e-mail
			// and notes appear only in the body, next to the approval URL supplied by the caller.
			Customer myCustomer = new Customer(lngCustomerID);
			Product myProduct = new Product(lngProductID);
			Company myCompany = new Company(myProduct.CompanyId);

			string strBody = string.Format("\r\n{0},\r\n\r\nFoi solicitado uma liberação de registro de máquina em sua licença do software  : {1}\r\n\r\nNome do solicitante : {2}\r\nEmail do solicitante : {3}\r\nInformações adicionais : {4}\r\n\r\nCaso queria liberar a instalação em sua licença  clique no link abaixo :\r\n\r\n{5}\r\n\r\n\r\n\r\nAtt,\r\nEquipe {6}\r\n                            ", 
				myCustomer.Name , myProduct.Name , strName , strEmail , strInfo ,strEnableMachineLicenseUrl , myCompany.Name);
			Send(myCustomer.Email ,myCompany.Email,"Solicitação de liberação de licença", strBody);
		}

		/// <summary>
		/// Envia e-mail informando a liberação das licenças
		/// </summary>
		/// <param name="objRelPurchaseProduct"></param>
		internal static void SendLicenseRelease(RelPurchaseProduct objRelPurchaseProduct , Customer objCustomer , Company objCompany)
		{
			// The subject and the extra paragraph come from the product record, so each product
			// controls its own release message; the code adds only the customer and product names.
			Product objProduct = new Product(objRelPurchaseProduct.ProductID);

			string strBody = string.Format("\r\n{0},\r\n\r\nJá foram liberadas as suas licenças do software {1}.\r\n\r\n{2}\r\nAtt,\r\nEquipe Exemplo Sistemas\r\n                            ", 
				objCustomer.Name , objProduct.Name, objProduct.ReleaseLicenseEmailContent);
			Send(objCustomer.Email, objCompany.Email, objProduct.ReleaseLicenseEmailSubject, strBody);
		}
		#endregion

		#region Purchases
		/// <summary>
		/// Sends a reminder for a purchase that was started but not finished, addressed to
		/// StartEmail, the address given when the purchase began.
		/// </summary>
		internal static void SendEmailToInclompletePurchases(Purchase objPurchase)
		{
			Company objCompany = new Company(objPurchase.CompanyID);

			// The purchase ID is encrypted with the shared constant key and URL-encoded. The same
			// KEY drives both the resume link and the cancel link.
			string strKey = RijnDaelEncryption.Encrypt((objPurchase.ID).ToString(),Constants.CSTR_CRYPTO_KEY);
			string strUrl = HttpUtil.GetApplicationUrl() + "../Store/Identify.aspx?KEY=" + System.Web.HttpUtility.UrlEncode(strKey);
			string strUrlToCancel = HttpUtil.GetApplicationUrl() + "../Store/CancelPurchase.aspx?KEY=" + System.Web.HttpUtility.UrlEncode(strKey);

			string strCustomerName = string.Empty;
			string strProducts = string.Empty;
			string strMsgPassword = string.Empty;

			// The net value is TotalValue minus Discount, formatted with the current culture's "n"
			// format (1500 - 100 gives 1,400.00 under en-US). The skip check below looks at
			// TotalValue alone.
			string strTotalValue = (objPurchase.TotalValue - objPurchase.Discount).ToString("n");
			if (objPurchase.TotalValue <= 0)
			{
				return;
			}

			// A CustomerID of zero or less means no customer record is linked, so a generic
			// greeting is used and no password line is built.
			if (objPurchase.CustomerID > 0 )
			{
				Customer objCustomer = new Customer(objPurchase.CustomerID);

				strCustomerName = objCustomer.Name ;

				if (objCustomer.Password == string.Empty)
				{
					objCustomer.Password = GenerateNumericPassword();
				}
				objCustomer.Update(); 
				// The password is added only when the start e-mail matches the customer's stored
				// e-mail, ignoring case and surrounding spaces.
				if (objPurchase.StartEmail != null && objCustomer.Email != null &&
					string.Equals(objPurchase.StartEmail.Trim(), objCustomer.Email.Trim(), StringComparison.OrdinalIgnoreCase))
				{
					strMsgPassword += "\r\nSua senha de acesso ao nosso sistema é: " + objCustomer.Password ; 
				}
			}
			else
			{
				strCustomerName = "Prezado Cliente";
			}
			DataRowCollection rows = RelPurchaseProduct.SelectByPurchaseID(objPurchase.ID).Tables[0].Rows;
			foreach (DataRow rowProduct in rows)
			{
				strProducts += rowProduct["product_name"].ToString() + "\r\n";
			}

			// Placeholder {6} adds the plural "s" when there is more than one product row. {3}
			// stays empty unless the password line was built.
			string strBody = string.Format("\r\n{0},\r\n\r\nFoi iniciado em nosso site um processo de compra do{6} seguinte{6} produto{6} de nossa empresa :\r\n\r\n{1}\r\n\r\nO valor total do seu pedido foi : R$ {2}\r\n\r\nPor provável motivo técnico não foi possível finalizar seu pedido.\r\nCaso queira terminar compra basta clicar no link abaixo :\r\n\r\n{4}\r\n{3}\r\nCaso queria cancelar seu pedido clique no link abaixo :\r\n\r\n{7}\r\n\r\nA liberação de seus programas é imediata a confirmação do pagamento.\r\nNossa empresa se sente honrada em tê-lo como cliente, queremos pedir desculpas por eventuais transtornos e ficamos a disposição para esclarecimentos de dúvidas através do atendimento On Line e telefones de nosso site: http://www.company.example\r\n\r\nAtt,\r\nEquipe {5}\r\n                            ", 
				strCustomerName ,//0
				strProducts ,//1
				strTotalValue , // 2
				strMsgPassword , //3
				strUrl , //4
				objCompany.Name , //5
				rows.Count > 1? "s" : "" , //6
				strUrlToCancel);

			try
			{
				// Send is wrapped again, so any exception from it, such as one from an invalid
				// StartEmail address, is ignored and the caller continues.
				Send(objPurchase.StartEmail, objCompany.Email, "Finalização de processo de compra", strBody);
			}
			catch
			{
			
			}
		}

		/// <summary>
		/// Reminds a customer whose order still awaits payment. The link opens the payment page
		/// with REPRINT=1, so a new payment slip or another payment method can be chosen.
		/// </summary>
		internal static void SendEmailToWaitingPaymant(Purchase objPurchase)
		{
			Company objCompany = new Company(objPurchase.CompanyID);

			string strKey = RijnDaelEncryption.Encrypt((objPurchase.ID).ToString(),Constants.CSTR_CRYPTO_KEY);
			string strUrl = HttpUtil.GetApplicationUrl() + "../Store/Payment.aspx?REPRINT=1&KEY=" + System.Web.HttpUtility.UrlEncode(strKey);
			string strUrlToCancel = HttpUtil.GetApplicationUrl() + "../Store/CancelPurchase.aspx?KEY=" + System.Web.HttpUtility.UrlEncode(strKey);

			string strCustomerName = string.Empty;
			string strProducts = string.Empty;
			
			string strTotalValue = (objPurchase.TotalValue - objPurchase.Discount).ToString("n");

			// The customer is loaded without the CustomerID check used for incomplete purchases,
			// and the mail goes to the customer's stored e-mail rather than to StartEmail.
			Customer objCustomer = new Customer(objPurchase.CustomerID);
			
			DataRowCollection rows = RelPurchaseProduct.SelectByPurchaseID(objPurchase.ID).Tables[0].Rows;
			foreach (DataRow rowProduct in rows)
			{
				strProducts += rowProduct["product_name"].ToString() + "\r\n";
			}
			
			// A purchase with no product rows sends nothing. This check comes after the records
			// are loaded, so they are read even when no mail is sent.
			if (rows.Count == 0)
			{
				return;
			}

			// Here {5} carries the plural suffix and {4} the company name.
			string strBody = string.Format("\r\n{0},\r\n\r\nVerificamos que fez um pedido em nosso site do{5} seguinte{5} produto{5} de nossa empresa :\r\n\r\n{1}\r\n\r\nO valor total do seu pedido foi : R$ {2}\r\n\r\nAinda não confirmamos o pagamento.\r\nCaso queira emitir um boleto ou escolher outra forma de pagamento, poderá fazer pelo link abaixo :\r\n\r\n{3}\r\n\r\nCaso queira cancelar seu pedido, clique no link abaixo :\r\n\r\n{6}\r\n\r\nA liberação de seus programas é imediata a confirmação do pagamento.\r\nCaso esteja desistindo dessa compra, seu pedido será cancelado automaticamente, não é necessário entrar em contato conosco.\r\nCaso esteja com dificuldades pra efetuar o pagamento entre em contato e iremos ajudá-lo.\r\nNossa empresa se sente honrada em tê-lo como cliente, queremos pedir desculpas por eventuais transtornos e ficamos a disposição para esclarecimentos de dúvidas através do atendimento On Line e telefones de nosso site: http://www.company.example\r\n\r\nAtt,\r\nEquipe {4}\r\n                            ", 
				objCustomer.Name ,//0
				strProducts ,//1
				strTotalValue , // 2
				strUrl , //3
				objCompany.Name,//4
				rows.Count > 1? "s" : "" , //5
				strUrlToCancel);

			try
			{
				Send(objCustomer.Email, objCompany.Email, "Compras pela internet - " + objCompany.Name, strBody);
			}
			catch
			{
			
			}
		}

		#endregion
	}
}
