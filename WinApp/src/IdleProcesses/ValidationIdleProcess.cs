/*
 * Periodically reconciles locally stored TopMessage records with the validation results fetched
 * from the ANVISA web service, and imports accepted remote sends that have no local record.
 * DoProcess runs at most once every INTERVAL_IN_MINUTES and never while an inventory is open. Each
 * run logs in, downloads all message validations, reduces them to one final validation per hash,
 * and updates each not-yet-validated local message from it. It then passes the full list to
 * ImportSendMessages. OnValidate fires per message that became validated without error, and
 * OnValidationChanged fires once per run if anything changed. The timestamp and the WebAnvisa
 * client are kept between calls.
 */
namespace WinApp.IdleProcesses
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Xml;
    using Caldazo.Psicotropicos.Lib.DataObjects;
    using Caldazo.Psicotropicos.Lib.Notification;
    using Caldazo.Text.Validators;
    using WinApp.Anvisa;

    
    /// <summary>
    /// Idle task that keeps local send records in step with the remote validation state. It must be
    /// built with login data, and its DoProcess is expected to be called repeatedly.
    /// </summary>
    public class ValidationIdleProcess : IIdleProcess
    {
        /// <summary>
        /// Number of attempts per local message before DoProcess gives up on it and moves to the
        /// next one.
        /// </summary>
        private const int MAX_RETRIES = 5;

        /// <summary>
        /// Minimum gap between two runs of DoProcess; calls made earlier return at once.
        /// </summary>
        private const int INTERVAL_IN_MINUTES = 30;

        /// <summary>
        /// Line-break marker that FormatValidationResponse turns into CRLF.
        /// </summary>
        private const string NEW_LINE = "[NOVA_LINHA]";
        
        /// <summary>
        /// Text stored as SendResult for imported records, and also the CPF fallback used when the
        /// imported XML has no transmitter CPF.
        /// </summary>
        private const string IMPORTED_SEND_RESULTS = "Este envio foi importado da ANVISA.";

        private readonly ILoginInfo mobjLoginInfo;

        public delegate void ValidationMessageHandler(TopMessage topMessage);

        public delegate void ValidationHandler();

        public event ValidationMessageHandler OnValidate;

        /// <summary>
        /// Starts at DateTime.MinValue so the first DoProcess call always passes the interval
        /// check.
        /// </summary>
        private DateTime mdtLastVerification = DateTime.MinValue;

        /// <summary>
        /// One client instance is reused across runs, and DoLogin is called on it at the start of
        /// each run.
        /// </summary>
        private WebAnvisa mobjWebAnvisa = new WebAnvisa();

        public event ValidationHandler OnValidationChanged;

        public ValidationIdleProcess(ILoginInfo loginInfo)
        {
            // Rejects null because DoProcess reads Email, Password and Cnpj from this object on
            // every run.
            if (loginInfo == null)
            {
                throw new ArgumentNullException("loginInfo");
            }

            mobjLoginInfo = loginInfo;
        }

        /// <summary>
        /// Keeps only characters for which char.IsNumber is true, e.g. "12.345.678/0001-90" becomes
        /// "12345678000190". Letters, dots, slashes and dashes are dropped, and an empty input
        /// gives an empty string.
        /// </summary>
        private string CleanDots(string input)
        {
            StringBuilder stbOutput = new StringBuilder();

            foreach (char chrCurrentLetter in input)
            {
                if (char.IsNumber(chrCurrentLetter))
                {
                    stbOutput.Append(chrCurrentLetter);
                }
            }

            return stbOutput.ToString();
        }

        /// <summary>
        /// Turns each NEW_LINE marker into CRLF, then trims CR, LF and spaces from both ends. For
        /// example, "[NOVA_LINHA]Erro[NOVA_LINHA]" becomes "Erro".
        /// </summary>
        private string FormatValidationResponse(string input)
        {
            string strOutput = input;

            while (strOutput.IndexOf(NEW_LINE) != -1)
            {
                strOutput = strOutput.Replace(NEW_LINE, "\r\n");
            }

            strOutput = strOutput.Trim(new[] { '\r', '\n', ' ' });

            return strOutput;
        }

        /// <summary>
        /// Reads the issuer CNPJ and transmitter CPF from an SNGPC XML document and formats them.
        /// Each ref value is overwritten only when its node is found, so the caller's initial
        /// values act as defaults. Invalid XML makes LoadXml throw.
        /// </summary>
        private static void Extract_CNPJ_CPF(ref string cnpj, ref string cpf, string xmlContent)
        {
            XmlDocument xmlDocument = new XmlDocument();
            // The whole document is lower-cased before parsing, so the namespace URI and element
            // names below must be written in lower case to match.
            xmlDocument.LoadXml(xmlContent.ToLower());

            XmlNode root = xmlDocument.DocumentElement;
            XmlNamespaceManager xmlnsManager = new XmlNamespaceManager(xmlDocument.NameTable);
            xmlnsManager.AddNamespace("sngpc", "urn:sngpc-schema");

            // The descendant search takes the first matching element anywhere in the document.
            XmlNode cnpjNode = root.SelectSingleNode("//sngpc:cnpjemissor", xmlnsManager);
            XmlNode cpfNode = root.SelectSingleNode("//sngpc:cpftransmissor", xmlnsManager);

            if (cnpjNode != null)
            {
                cnpj = cnpjNode.InnerText;
                cnpj = WebAnvisa.ToCnpj(cnpj);
            }

            if (cpfNode != null)
            {
                cpf = cpfNode.InnerText;
                cpf = CPF.ToCpf(cpf);
            }
        }

        /// <summary>
        /// Links the transfers, sells, purchases and losses in the message's date range to the
        /// message id. The id must already be set, so callers run this only after the record is
        /// inserted or loaded.
        /// </summary>
        private static void AttachMovimentationsToTopMessage(TopMessage topMessage)
        {
            Transfer.MoveToTopMessage(topMessage.Id, topMessage.StartDate, topMessage.EndDate);
            Sell.MoveToTopMessage(topMessage.Id, topMessage.StartDate, topMessage.EndDate);
            Purchase.MoveToTopMessage(topMessage.Id, topMessage.StartDate, topMessage.EndDate);
            Lost.MoveToTopMessage(topMessage.Id, topMessage.StartDate, topMessage.EndDate);
        }

        /// <summary>
        /// Creates or upgrades local records from remote validations, matched by hash. changed is
        /// only ever set to true, never reset, so the caller's accumulated flag survives. Remote
        /// entries that are not accepted and have no local record are skipped.
        /// </summary>
        public static void ImportSendMessages(WebAnvisa.MessageValidation[] messageValidations, ref bool changed)
        {
            List<TopMessage> topMessages;
            TopMessage topMessage;
            string cnpj;
            string cpf;

            foreach (WebAnvisa.MessageValidation currentMessageValidation in messageValidations)
            {
                topMessages = TopMessage.SelectByHash(currentMessageValidation.Hash);

                if (topMessages.Count == 0)
                {
                    // Only accepted remote sends are imported as new records; they are stored as
                    // accepted, validated and without error.
                    if (currentMessageValidation.HasAccepted)
                    {
                        topMessage = new TopMessage();
                        topMessage.Accepted = true;
                        topMessage.Hash = currentMessageValidation.Hash;
                        topMessage.HasSuccess = true;
                        topMessage.Validated = true;
                        topMessage.ValidationDate = currentMessageValidation.ValidationDate;
                        topMessage.ValidationError = false;
                        topMessage.StartDate = currentMessageValidation.StartDate;
                        topMessage.EndDate = currentMessageValidation.EndDate;
                        topMessage.SendDate = currentMessageValidation.SendDate;
                        topMessage.ValidationResponse = null;
                        topMessage.XMLFile = Encoding.UTF8.GetBytes(currentMessageValidation.XmlContent);                        
                        topMessage.SendResult = Encoding.UTF8.GetBytes(IMPORTED_SEND_RESULTS);
                        
                        // Defaults for the new record: the CNPJ of the current drugstore, and the
                        // imported-send text as CPF. Extract_CNPJ_CPF replaces each one that the
                        // XML provides.
                        cnpj = WebAnvisa.ToCnpj(WebAnvisa.CleanDots(WinApp.Singleton.CurrentDrugstore.Instance.CompanyCNPJ));
                        cpf = IMPORTED_SEND_RESULTS;

                        Extract_CNPJ_CPF(ref cnpj, ref cpf, currentMessageValidation.XmlContent);

                        topMessage.DrugstoreCNPJ = cnpj;
                        topMessage.EmployeeCPF = cpf;

                        // Insert comes before AttachMovimentationsToTopMessage because attaching
                        // needs the new record's id.
                        topMessage.Insert();
                        AttachMovimentationsToTopMessage(topMessage);
                        changed = true;
                    }
                }
                else
                {
                    // Only the first local record with this hash is considered. It is upgraded
                    // only when it is neither accepted nor imported and the remote side has
                    // accepted it, which makes repeated runs leave finished records alone.
                    if ((Sections.ValidationUtils.GetMessageState(topMessages[0]) != Sections.ValidationUtils.MessageStates.Accepted) &&
                        (Sections.ValidationUtils.GetMessageState(topMessages[0]) != Sections.ValidationUtils.MessageStates.Imported) &&
                        (currentMessageValidation.HasAccepted))
                    {
                        topMessages[0].Accepted = true;
                        topMessages[0].HasSuccess = true;
                        topMessages[0].Validated = true;
                        topMessages[0].ValidationDate = currentMessageValidation.ValidationDate;
                        topMessages[0].ValidationError = false;
                        topMessages[0].ValidationResponse = null;
                        // Keeps an XML file that is already stored and fills it from the remote
                        // content only when it is missing.
                        topMessages[0].XMLFile = topMessages[0].XMLFile ?? Encoding.UTF8.GetBytes(currentMessageValidation.XmlContent);
                        topMessages[0].Update();                        
                        changed = true;
                    }
                }
            }
        }

        /// <summary>
        /// Runs one reconciliation cycle. Errors before or after the per-message loop are shown to
        /// the user and end the cycle.
        /// </summary>
        public void DoProcess()
        {
            if (Inventory.HasOpenInventory())
            {
                return;
            }

            TimeSpan tsDifference;
            bool hasChanges;

            try
            {
                tsDifference = DateTime.Now - mdtLastVerification;
                if (tsDifference.TotalMinutes < INTERVAL_IN_MINUTES)
                {
                    return;
                }

                // The timestamp is set before login, so a failed login or download still waits a
                // full interval before the next attempt.
                mdtLastVerification = DateTime.Now;
                hasChanges = false;

                mobjWebAnvisa.DoLogin(mobjLoginInfo.Email, mobjLoginInfo.Password, CleanDots(mobjLoginInfo.Cnpj));

                WebAnvisa.MessageValidation[] messageValidations = mobjWebAnvisa.GetMessageValidations();
                // Reduces the downloaded list to one final validation per hash. The loop below
                // uses only this map, while the import step gets the full array.
                Dictionary<string, WebAnvisa.MessageValidation> finalMessageValidation = WebAnvisa.ExtractFinalValidation(messageValidations);

                List<TopMessage> notValidatedMessages = TopMessage.SelectNotValidated();
                foreach (TopMessage currentMessage in notValidatedMessages)
                {
                    // Each message is tried up to MAX_RETRIES times. An exception skips the break
                    // and starts the next attempt, and after the last failure the loop moves on to
                    // the next message.
                    for (int iRetry = 0; iRetry < MAX_RETRIES; iRetry++)
                    {
                        try
                        {
                            if (currentMessage.HasSuccess)
                            {
                                string strSendResult;
                                string hashFromResponse;

                                if (currentMessage.HasSuccess)
                                {
                                    strSendResult = Encoding.UTF8.GetString(currentMessage.SendResult);
                                    // A hash found in the stored send response replaces the
                                    // record's hash and is saved, so the lookup below uses the
                                    // hash the service returned.
                                    hashFromResponse = TopMessage.ExtractHashFromResponse(strSendResult);
                                    if (!string.IsNullOrEmpty(hashFromResponse))
                                    {
                                        currentMessage.Hash = hashFromResponse;
                                        currentMessage.Update();
                                    }
                                }

                                // Tem hash, ou seja, é do sngpc
                                if (!string.IsNullOrEmpty(currentMessage.Hash))
                                {
                                    bool dataChanged = false;
                                    WebAnvisa.MessageValidation finalValidation = null;

                                    if (finalMessageValidation.ContainsKey(currentMessage.Hash))
                                    {
                                        finalValidation = finalMessageValidation[currentMessage.Hash];
                                    }

                                    if (finalValidation != null)
                                    {
                                        if (!dataChanged)
                                        {
                                            // dataChanged becomes true when the service newly
                                            // reports validation or acceptance, or when the record
                                            // carried an error flag. Example: local
                                            // Validated=false with remote HasValidated=true gives
                                            // true.
                                            dataChanged = (!currentMessage.Validated) && (finalValidation.HasValidated);
                                        }

                                        if (!dataChanged)
                                        {
                                            dataChanged = (!currentMessage.Accepted) && (finalValidation.HasAccepted);
                                        }

                                        if (!dataChanged)
                                        {
                                            dataChanged = currentMessage.ValidationError;
                                        }

                                        if (dataChanged)
                                        {
                                            hasChanges = true;
                                        }

                                        // está validado
                                        if (finalValidation.HasValidated)
                                        {
                                            // Copies the remote outcome: the record becomes
                                            // validated, and accepted only if the service accepted
                                            // it.
                                            currentMessage.Validated = finalValidation.HasValidated;
                                            currentMessage.Accepted = finalValidation.HasAccepted;

                                            // mensagem proveniente da importação
                                            if (currentMessage.XMLFile == null)
                                            {
                                                currentMessage.XMLFile = Encoding.UTF8.GetBytes(finalValidation.XmlContent);
                                            }

                                            currentMessage.ValidationDate = finalValidation.ValidationDate;
                                            currentMessage.StartDate = finalValidation.StartDate;
                                            currentMessage.SendDate = finalValidation.SendDate;
                                            currentMessage.EndDate = finalValidation.EndDate;

                                            // Empty defaults here, so a field missing from the XML
                                            // leaves the CNPJ or CPF empty, unlike the import
                                            // path.
                                            string cnpj = string.Empty;
                                            string cpf = string.Empty;
                                            Extract_CNPJ_CPF(ref cnpj, ref cpf, finalValidation.XmlContent);
                                            currentMessage.DrugstoreCNPJ = cnpj;
                                            currentMessage.EmployeeCPF = cpf;

                                            currentMessage.ValidationError = false;

                                            // A rejection reason is stored only for validated
                                            // messages that were not accepted.
                                            if (!finalValidation.HasAccepted)
                                            {
                                                currentMessage.ValidationResponse = Encoding.UTF8.GetBytes(finalValidation.Errors);
                                            }

                                            // Movements are attached only when the record's
                                            // DataChanged flag is set, and that happens before
                                            // Update saves the record.
                                            if (currentMessage.DataChanged)
                                            {
                                                hasChanges = true;
                                                AttachMovimentationsToTopMessage(currentMessage);
                                            }

                                            currentMessage.Update();
                                        }
                                        else
                                        {
                                            // The remote entry exists but is not validated yet, so
                                            // an earlier error flag is cleared and the record
                                            // waits for a later run.
                                            if (currentMessage.ValidationError)
                                            {
                                                currentMessage.ValidationError = false;
                                                dataChanged = true;
                                                currentMessage.Update();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // No remote entry for this hash: a record that is not yet
                                        // validated is flagged with a validation error.
                                        if (!currentMessage.Validated)
                                        {
                                            currentMessage.ValidationError = true;
                                            dataChanged = true;
                                            currentMessage.Update();
                                        }
                                    }

                                    // Notifies listeners only for a change that leaves the record
                                    // validated and error-free, so the error branches never raise
                                    // OnValidate.
                                    if (dataChanged &&
                                        currentMessage.Validated &&
                                        (!currentMessage.ValidationError) &&
                                        (OnValidate != null))
                                    {
                                        OnValidate(currentMessage);
                                    }
                                }
                            }

                            break;
                        }
                        catch (Exception ex)
                        {
                            ex.ToString();
                        }
                    }
                }

                // Runs after the loop so that remote sends already matched and updated above are
                // seen as existing records rather than being inserted again.
                ImportSendMessages(messageValidations, ref hasChanges);

                // Raised once per run, after all updates and imports, and only if some step
                // reported a change.
                if (hasChanges && (OnValidationChanged != null))
                {
                    OnValidationChanged();
                }
            }
            catch (Exception ex)
            {
                // Any failure outside the per-message retries, for example at login or download,
                // ends up here and is shown as an error message that includes the exception text.
                StringBuilder stbMessage = new StringBuilder();
                stbMessage.Append("Erro ao tentar verificar validação das movimentações. A mensagem do sistema é '");
                stbMessage.Append(ex.Message);
                stbMessage.Append("'");

                Messages.MessageProvider.Instance.ShowMessage(
                    Messages.MessageIcon.Error,
                    stbMessage.ToString());
            }
        }
    }
}
