/*
 * Holds the numeric codes the ERP stores for document type, purchase status, support call status
 * and type, and expiration status. Each one is an enum plus a static ConstantsList that pairs a
 * Portuguese display label with the enum member's integer value. The class carries DataObject
 * attributes and a public parameterless constructor, so data-bound controls such as an
 * ObjectDataSource can create it and call its Select methods. Each of those methods hands back the
 * name/value pairs of one ConstantsList. The enums fix the stored numbers, and the lists only
 * attach labels to them.
 */
using System.Collections.Generic;
using TalnoZa;

namespace SoftwareERP.Lib
{
    [System.ComponentModel.DataObject] 
    public class Constants
    {
        /// <summary>
        /// CPF and CNPJ start at 1, so a stored 0 matches no member of this enum.
        /// </summary>
        public enum EnumDocumentType
        {
            CPF=1,
            CNPJ=2
        }

        /// <summary>
        /// The values are explicit and not contiguous: 1 has no member, so PAGO is 2, and code that
        /// casts raw integers must not assume sequential numbering.
        /// </summary>
        public enum EnumPurchaseStatus
        {
            AGUARDANDO_PAGAMENTO=0,
            PAGO=2,
            CANCELADO=3,
            DESISTENCIA=4,
            EM_NEGOCIACAO=5
        }

        /// <summary>
        /// Values 1 and 5 through 10 have no member, and the two finished states are 11 and 12, so
        /// for example value &gt;= 11 holds only for the finished members.
        /// </summary>
        public enum EnumCallServiceStatus
        {
            WAITING=0,
            ANALYZE=2,
            WAITING_CUSTOMER = 3, //Aguardando Cliente.
            WAITING_OPERATOR = 4, //Aguardando Atendente.
            FINISH_BY_SYSTEM = 11, //Finalizado.
            FINISH_BY_CUSTOMER = 12 //Finalizado pelo cliente (marcar como não solucionado).
        }

        public enum EnumCallServiceType
        {
            USE_PROBLEM=1,
            EMAIL=2,
            TELEPHONE=3,
            CHAT=4
        }

        /// <summary>
        /// EXPIRADO is 0, so a default-initialized value of this enum reads as EXPIRADO.
        /// </summary>
        public enum EnumExpirationStatus
        { 
            EXPIRADO=0,
            ULTIMOS_DIAS=1,
            ULTIMO_MES=2,
            RENOVADO=3
        }

        /// <summary>
        /// Each pair casts the enum member to int, so the list value matches the stored number; for
        /// example CNPJ gives the pair ("CNPJ", 2).
        /// </summary>
        public static readonly ConstantsList DOCUMENT_TYPE_CONST = new ConstantsList(
             new ConstantsList.NameValue("CPF", (int)EnumDocumentType.CPF),
             new ConstantsList.NameValue("CNPJ", (int)EnumDocumentType.CNPJ));

        /// <summary>
        /// The labels follow enum order, and the values run 0, 2, 3, 4, 5, skipping 1 just as the
        /// enum does.
        /// </summary>
        public static readonly ConstantsList PURCHASE_STATUS_CONST = new ConstantsList(
             new ConstantsList.NameValue("Aguardando pagamento", (int)EnumPurchaseStatus.AGUARDANDO_PAGAMENTO),
             new ConstantsList.NameValue("Pago", (int)EnumPurchaseStatus.PAGO),
             new ConstantsList.NameValue("Cancelado", (int)EnumPurchaseStatus.CANCELADO),
             new ConstantsList.NameValue("Desistência", (int)EnumPurchaseStatus.DESISTENCIA),
             new ConstantsList.NameValue("Em negociação", (int)EnumPurchaseStatus.EM_NEGOCIACAO));

        public static readonly ConstantsList CALL_SERVICE_STATUS_CONST = new ConstantsList(
            new ConstantsList.NameValue("Aguardando", (int)EnumCallServiceStatus.WAITING),
             new ConstantsList.NameValue("Analise", (int)EnumCallServiceStatus.ANALYZE),
             new ConstantsList.NameValue("Aguardando cliente", (int)EnumCallServiceStatus.WAITING_CUSTOMER),
             new ConstantsList.NameValue("Aguardando atendente", (int)EnumCallServiceStatus.WAITING_OPERATOR),
             new ConstantsList.NameValue("Finalizado pelo sistema", (int)EnumCallServiceStatus.FINISH_BY_SYSTEM),
             new ConstantsList.NameValue("Finalizado pelo cliente", (int)EnumCallServiceStatus.FINISH_BY_CUSTOMER));

        /// <summary>
        /// The entries are listed as Chat, Email, Telefone, Problema de Uso, which is not numeric
        /// order (4, 2, 3, 1); each label is tied to its own cast value, so reordering these lines
        /// changes no label's number.
        /// </summary>
        public static readonly ConstantsList CALL_SERVICE_TYPE_CONST = new ConstantsList(
            new ConstantsList.NameValue("Chat",(int)EnumCallServiceType.CHAT),
            new ConstantsList.NameValue("Email",(int)EnumCallServiceType.EMAIL),
            new ConstantsList.NameValue("Telefone",(int)EnumCallServiceType.TELEPHONE),
            new ConstantsList.NameValue("Problema de Uso",(int)EnumCallServiceType.USE_PROBLEM));

        public static readonly ConstantsList EXPIRATION_STATUS_CONST = new ConstantsList(
            new ConstantsList.NameValue("Expirado",(int)EnumExpirationStatus.EXPIRADO),
            new ConstantsList.NameValue("Ultimos dias",(int)EnumExpirationStatus.ULTIMOS_DIAS),
            new ConstantsList.NameValue("Ultimo mês",(int)EnumExpirationStatus.ULTIMO_MES),
            new ConstantsList.NameValue("Renovado",(int)EnumExpirationStatus.RENOVADO));
            

        public static string CSTR_CRYPTO_KEY = "CRYPTO_KEY_HERE_";

        /// <summary>
        /// This is kept public and parameterless so a data-binding control can create an instance
        /// before calling the instance Select methods below.
        /// </summary>
        public Constants()
        { 
        }

        /// <summary>
        /// The Select attribute on each getter lets a data source designer offer it; every getter
        /// only forwards to GetNameValues of one static list.
        /// </summary>
        [System.ComponentModel.DataObjectMethodAttribute(System.ComponentModel.DataObjectMethodType.Select)]
        public List<ConstantsList.NameValue> GetDocumentType()
        {
            return DOCUMENT_TYPE_CONST.GetNameValues();
        }

        [System.ComponentModel.DataObjectMethodAttribute(System.ComponentModel.DataObjectMethodType.Select)]
        public List<ConstantsList.NameValue> GetPurchaseStatus()
        {
            return PURCHASE_STATUS_CONST.GetNameValues();
        }

        [System.ComponentModel.DataObjectMethodAttribute(System.ComponentModel.DataObjectMethodType.Select)]
        public List<ConstantsList.NameValue> GetCallServiceStatus()
        {
            return CALL_SERVICE_STATUS_CONST.GetNameValues();
        }

        [System.ComponentModel.DataObjectMethodAttribute(System.ComponentModel.DataObjectMethodType.Select)]
        public List<ConstantsList.NameValue> GetCallServiceTypes()
        {
            return CALL_SERVICE_TYPE_CONST.GetNameValues();
        }

        [System.ComponentModel.DataObjectMethodAttribute(System.ComponentModel.DataObjectMethodType.Select)]
        public List<ConstantsList.NameValue> GetExpirationStatus()
        {
            return EXPIRATION_STATUS_CONST.GetNameValues();
        }
    }
}
