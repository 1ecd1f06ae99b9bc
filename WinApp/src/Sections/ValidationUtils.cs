/*
 * Sorts a movement message into one of the MessageStates values, reading either a database DataRow
 * or a TopMessage object. It then maps that state to a background color and to a Portuguese title
 * and description for display. Both color methods and the text method call the matching
 * GetMessageState overload and switch on its result, so changing the state rules changes all three
 * outputs. HasErrorOrPendingMessages loads every TopMessage and reports whether any of them is
 * still waiting, failed to send or was rejected. All members are static and the class holds no
 * instance state.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Drawing;

namespace WinApp.Sections
{
    public class ValidationUtils
    {
        #region Fields
        /// <summary>
        /// A message whose employee CPF equals this string is classed as Imported by both
        /// GetMessageState overloads; the TopMessage overload only checks it once HasSuccess is
        /// true.
        /// </summary>
        public static string IMPORTED_CPF = "-";

        public static Color SENDED_COLOR = Color.FromArgb(230, 255, 230);
        /// <summary>
        /// Uses the same RGB values as IMPORTED_COLOR, so accepted and imported messages look
        /// alike.
        /// </summary>
        public static Color ACCEPTED_COLOR = Color.FromArgb(225, 232, 244);
        /// <summary>
        /// Shared by NotAccepted and NotSended in both GetValidationColor overloads.
        /// </summary>
        public static Color ERROR_COLOR = Color.FromArgb(255, 238, 238);
        public static Color NOT_FOUND_COLOR = Color.FromArgb(249, 249, 249);
        public static Color SAVED_COLOR = Color.FromArgb(255, 250, 210);
        public static Color IMPORTED_COLOR = Color.FromArgb(225, 232, 244);

        public const string SENDED_TEXT = "Aguardando validação.";
        public const string SENDED_DESCRIPTION_TEXT = "Estas movimentações foram enviadas e estão aguardando validação.";

        public const string NOT_SENDED_TEXT = "Movimentações não enviadas.";
        public const string NOT_SENDED_DESCRIPTION_TEXT = "Ao tentar enviar estas movimentações para a ANVISA ocorreu um erro, verifique os detalhes do erro em 'Detalhes:'.";

        public const string ACCEPTED_TEXT = "Movimentações aceitas.";
        public const string ACCEPTED_DESCRIPTION_TEXT = "Estas movimentações foram enviadas e aceitas.";

        public const string NOT_ACCEPTED_TEXT = "Movimentações não aceitas.";
        public const string NOT_ACCEPTED_DESCRIPTION_TEXT = "Estas movimentações foram envidas, mas não foram aceitas.";

        public const string DONT_EXIST_TEXT = "Movimentações já processadas.";
        public const string DONT_EXIST_DESCRIPTION_TEXT = "Estas movimentações já foram processadas pela ANVISA e não estão disponíveis para consulta.";

        public const string SAVED_TEXT = "Movimentações salvas em arquivo.";
        public const string SAVED_DESCRIPTION_TEXT = "Estas movimentações foram salvas em arquivo XML.";

        public const string IMPORTED_TEXT = "Movimentações importadas da ANVISA.";
        public const string IMPORTED_DESCRIPTION_TEXT = "Estas movimentações foram importadas da ANVISA na importação do inventário.";
        #endregion

        #region Enums
        /// <summary>
        /// Sended and NotSended split on whether sending succeeded, and Processed is the state
        /// given when a sent message carries a validation error flag.
        /// </summary>
        public enum MessageStates
        {
            Sended,
            NotSended,
            Accepted,
            NotAccepted,
            Processed,
            Saved,
            Old,
            Imported
        }
        #endregion

        #region Functions
        /// <summary>
        /// The checks run in a fixed order and the first match wins: the saved-to-disk text in
        /// SEND_RESULT, then the imported CPF, then HAS_SUCCESS, then HASH, VALIDATED, ACCEPTED and
        /// VALIDATION_ERROR. For example, a row with HAS_SUCCESS 1, a HASH, VALIDATED 0 and
        /// VALIDATION_ERROR 1 yields Processed.
        /// </summary>
        public static MessageStates GetMessageState(DataRow row)
        {
            // A DBNull SEND_RESULT reads as null and skips the saved-text check.
            byte[] sendResultByteArray = row["SEND_RESULT"] as byte[];

            if (sendResultByteArray != null)
            {
                // The stored bytes are decoded as UTF-8 and lowercased so the phrase match ignores
                // case, and a match returns Saved even when HAS_SUCCESS is 0.
                string sendResult = System.Text.Encoding.UTF8.GetString(sendResultByteArray);

                if (sendResult.ToLower().IndexOf("arquivo xml salvo em disco") != -1)
                    return MessageStates.Saved;
            }

            // Convert.ToString turns a DBNull CPF into an empty string, which does not match
            // IMPORTED_CPF.
            string employeeCpf = Convert.ToString(row["EMPLOYEE_CPF"]);

            if (employeeCpf == IMPORTED_CPF)
                return MessageStates.Imported;

            // HAS_SUCCESS, ACCEPTED and VALIDATION_ERROR go straight to Convert.ToInt32, which
            // throws on DBNull, so those columns must hold values whenever they are reached; only
            // VALIDATED is null-checked first.
            if (Convert.ToInt32(row["HAS_SUCCESS"]) > 0)
            {
                // A successful send with no HASH is classed as Saved, the same as the empty-hash
                // rule in the TopMessage overload.
                if (row.IsNull("HASH"))
                    return MessageStates.Saved;
                else if (row.IsNull("VALIDATED") == false &&
                         Convert.ToInt32(row["VALIDATED"]) > 0)
                {
                    if (Convert.ToInt32(row["ACCEPTED"]) > 0)
                        return MessageStates.Accepted;
                    else 
                        return MessageStates.NotAccepted;
                }
                else if (Convert.ToInt32(row["VALIDATION_ERROR"]) > 0)
                    return MessageStates.Processed;
                else
                    return MessageStates.Sended;
            }
            else
                return MessageStates.NotSended;            
        }

        /// <summary>
        /// Follows the DataRow overload but has no SEND_RESULT text check and tests the imported
        /// CPF only after HasSuccess, so an unsent message with that CPF stays NotSended. The
        /// result starts as NotSended and is only overwritten inside the success branch.
        /// </summary>
        public static MessageStates GetMessageState(Caldazo.Psicotropicos.Lib.DataObjects.TopMessage topMessage)
        {
            MessageStates messageState = MessageStates.NotSended;
            if (topMessage.HasSuccess)
            {
                if (topMessage.EmployeeCPF == IMPORTED_CPF)
                    return MessageStates.Imported;

                // String.IsNullOrEmpty treats both a null hash and an empty hash as Saved.
                if (String.IsNullOrEmpty(topMessage.Hash))
                    messageState = MessageStates.Saved;
                else if (topMessage.Validated)
                {
                    if (topMessage.Accepted)
                        messageState = MessageStates.Accepted;
                    else
                        messageState = MessageStates.NotAccepted;
                }
                else if (topMessage.ValidationError)
                    messageState = MessageStates.Processed;
                else
                    messageState = MessageStates.Sended;
            }

            return messageState;
        }

        /// <summary>
        /// Accepted and Imported give the same color, NotAccepted and NotSended both give
        /// ERROR_COLOR, and Sended or any other state falls through to SENDED_COLOR.
        /// </summary>
        public static Color GetValidationColor(Caldazo.Psicotropicos.Lib.DataObjects.TopMessage topMessage)
        {
            switch (GetMessageState(topMessage))
            {
                case MessageStates.Accepted:
                    return ACCEPTED_COLOR;
                case MessageStates.NotAccepted:
                    return ERROR_COLOR;
                case MessageStates.NotSended:
                    return ERROR_COLOR;
                case MessageStates.Processed:
                    return NOT_FOUND_COLOR;
                case MessageStates.Saved:
                    return SAVED_COLOR;
                case MessageStates.Imported:
                    return IMPORTED_COLOR;
                default:
                    return SENDED_COLOR;
            }
        }

        /// <summary>
        /// Uses the same mapping as the TopMessage overload, but the state comes from the row's
        /// columns.
        /// </summary>
        public static Color GetValidationColor(DataRow row)
        {
            switch (GetMessageState(row))
            {
                case MessageStates.Accepted:
                    return ACCEPTED_COLOR;
                case MessageStates.NotAccepted:
                    return ERROR_COLOR;
                case MessageStates.NotSended:
                    return ERROR_COLOR;
                case MessageStates.Processed:
                    return NOT_FOUND_COLOR;
                case MessageStates.Saved:
                    return SAVED_COLOR;
                case MessageStates.Imported:
                    return IMPORTED_COLOR;
                default:
                    return SENDED_COLOR;
            }
        }

        /// <summary>
        /// Both ref arguments are written for every state that GetMessageState can return; any
        /// other value would leave the caller's strings unchanged.
        /// </summary>
        public static void GetValidationText(DataRow row, ref string title, ref string description)
        {
            switch (GetMessageState(row))
            {
                case MessageStates.Accepted:
                    title = ACCEPTED_TEXT;
                    description = ACCEPTED_DESCRIPTION_TEXT;
                    break;
                case MessageStates.NotAccepted:
                    title = NOT_ACCEPTED_TEXT;
                    description = NOT_ACCEPTED_DESCRIPTION_TEXT;
                    break;
                case MessageStates.NotSended:
                    title = NOT_SENDED_TEXT;
                    description = NOT_SENDED_DESCRIPTION_TEXT;
                    break;
                // Processed shows the "already processed" texts, which are kept under the
                // DONT_EXIST constant names.
                case MessageStates.Processed:
                    title = DONT_EXIST_TEXT;
                    description = DONT_EXIST_DESCRIPTION_TEXT;
                    break;
                case MessageStates.Saved:
                    title = SAVED_TEXT;
                    description = SAVED_DESCRIPTION_TEXT;
                    break;
                case MessageStates.Sended:
                    title = SENDED_TEXT;
                    description = SENDED_DESCRIPTION_TEXT;
                    break;
                case MessageStates.Imported:
                    title = IMPORTED_TEXT;
                    description = IMPORTED_DESCRIPTION_TEXT;
                    break;
            }
        }

        /// <summary>
        /// Loads every TopMessage through SelectAll and returns true at the first one in Sended,
        /// NotSended or NotAccepted state. Accepted, Processed, Saved and Imported do not count,
        /// and an empty list returns false.
        /// </summary>
        public static bool HasErrorOrPendingMessages()
        {
            List<Caldazo.Psicotropicos.Lib.DataObjects.TopMessage> movements =
                Caldazo.Psicotropicos.Lib.DataObjects.TopMessage.SelectAll();

            foreach (Caldazo.Psicotropicos.Lib.DataObjects.TopMessage movement in movements)
            {
                MessageStates messageState = GetMessageState(movement);

                switch (messageState)
                {
                    case MessageStates.Sended:
                    case MessageStates.NotSended:
                    case MessageStates.NotAccepted:
                        return true;
                }
            }

            return false;
        }
        #endregion    
    }
}
