/*
 * Checks the rows linked to a TopMessage against per-field format rules and collects readable
 * Portuguese error messages. Each field kind is a SimpleTypes member that the static constructor
 * maps to an anchored regular expression and to a message template. Validate_SimpleType looks both
 * up and formats the rejected value into the template. The private Validate_ct_ methods chain
 * several field checks for one group, such as an invoice or a buyer, and stop at the first
 * failure. Validate loads eight row lists, turns each field into a string, runs the checks and
 * keeps one XmlValidationError per failed check, tied to the row that failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Caldazo.Psicotropicos.Lib.Utils;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace Caldazo.Psicotropicos.Lib.XmlAdapters
{
    /// <summary>
    /// Field rules and message templates live in static state that the static constructor fills.
    /// Validate_SimpleType is static, while Validate and the group checks need an instance, which
    /// Instance provides.
    /// </summary>
    public class XmlAdapterValidator
    {
        /// <summary>
        /// Each member keys both the regex map and the message map. A new member needs an entry in
        /// each, or Validate_SimpleType returns one of its fallback messages instead of a real
        /// check.
        /// </summary>
        public enum SimpleTypes
        {
            st_data,
            st_CPF,
            st_CNPJ,
            st_simNao,
            st_NumeroNotaFiscal,
            st_QuantidadeMedicamento,
            st_Notificacao,
            st_RegistroMS,
            st_CodigoDCB,
            st_Nome,
            st_NumeroDocumento,
            st_Lote,
            st_QuantidadeInsumo,
            st_QuantidadeDeInsumoPorUnidadeFarmacotecnica,
            st_QuantidadeDeUnidadesFarmacotecnicas,
            st_TipoReceituario,
            st_TipoUsoMedicamento,
            st_TipoOperacaoNotaFiscal,
            st_ConselhoProfissional,
            st_UF,
            st_TipoMotivoPerda,
            st_TipoUnidadeInsumo,
            st_TipoUnidadeFarmacotecnica,
            st_TipoDocumento,
            st_OrgaoExpedidor,
            st_DescricaoValidacao
        }


        /// <summary>
        /// A single shared instance, created when the type is first used. The class holds no
        /// per-instance fields, so sharing it carries no row state between calls.
        /// </summary>
        private static XmlAdapterValidator mobjInstance = new XmlAdapterValidator();

        /// <summary>
        /// Entry point for calling the instance method Validate without constructing a new
        /// validator.
        /// </summary>
        public static XmlAdapterValidator Instance
        {
            get
            {
                return XmlAdapterValidator.mobjInstance;
            }
        }


        //instanciação dos objetos Regex
        private static Regex st_data_Regex = new Regex("^.*$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        /// <summary>
        /// Every pattern is anchored with ^ and $, so the whole value must fit. IgnoreCase lets
        /// letter lists accept lowercase, so "sp" passes as a UF. Singleline lets . match newlines,
        /// so a newline counts as one character in the length limits. Example: "12345678901" passes
        /// as a CPF, while "123.456.789-01" fails because only digits are allowed.
        /// </summary>
        private static Regex st_CPF_Regex = new Regex("^\\d{11}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        /// <summary>
        /// Exactly 14 digits, so punctuation must be stripped before the check, as the Validate
        /// loops do.
        /// </summary>
        private static Regex st_CNPJ_Regex = new Regex("^\\d{14}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        /// <summary>
        /// One letter, S or N. Because of IgnoreCase, "s" and "n" also pass.
        /// </summary>
        private static Regex st_simNao_Regex = new Regex("^(S|N){1}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        /// <summary>
        /// From 1 to 9 digits. Leading zeros count toward the nine, so "0000000001" (ten
        /// characters) fails.
        /// </summary>
        private static Regex st_NumeroNotaFiscal_Regex = new Regex("^\\d{1,9}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        /// <summary>
        /// Whole numbers only, 1 to 6 digits: "999999" passes, "1000000" and "1.5" fail.
        /// </summary>
        private static Regex st_QuantidadeMedicamento_Regex = new Regex("^\\d{1,6}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        /// <summary>
        /// From 1 to 10 characters of any kind, so an empty value fails.
        /// </summary>
        private static Regex st_Notificacao_Regex = new Regex("^.{1,10}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        /// <summary>
        /// A literal 1 followed by twelve more digits, 13 in all. Example: "1234567890123" passes,
        /// "2234567890123" fails.
        /// </summary>
        private static Regex st_RegistroMS_Regex = new Regex("^[1]{1}[0-9]{12}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        /// <summary>
        /// Exactly five digits, so "123" must arrive zero-padded as "00123" to pass.
        /// </summary>
        private static Regex st_CodigoDCB_Regex = new Regex("^\\d{5}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        /// <summary>
        /// The lower bound is zero, so an empty name passes and only lengths above 100 fail.
        /// </summary>
        private static Regex st_Nome_Regex = new Regex("^.{0,100}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        private static Regex st_NumeroDocumento_Regex = new Regex("^.{1,30}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        private static Regex st_Lote_Regex = new Regex("^.{1,10}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        /// <summary>
        /// The dot and at least one decimal digit are both required. "12.5" and "0.1234" pass,
        /// "12", "12,5" and "12.34567" fail, so the string handed in must use a dot separator.
        /// </summary>
        private static Regex st_QuantidadeInsumo_Regex = new Regex("^\\d{1,10}\\.\\d{1,4}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        /// <summary>
        /// Same shape as the insumo quantity, but it allows up to 13 integer digits.
        /// </summary>
        private static Regex st_QuantidadeDeInsumoPorUnidadeFarmacotecnica_Regex = new Regex("^\\d{1,13}\\.\\d{1,4}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        /// <summary>
        /// From 1 to 4 integer digits and exactly one decimal digit. "1234.5" passes, "12345.0" and
        /// "1.25" fail.
        /// </summary>
        private static Regex st_QuantidadeDeUnidadesFarmacotecnicas_Regex = new Regex("^\\d{1,4}\\.\\d{1}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        /// <summary>
        /// A single digit from 1 to 4. "0", "5" and "10" fail.
        /// </summary>
        private static Regex st_TipoReceituario_Regex = new Regex("^[1-4]{1}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        private static Regex st_TipoUsoMedicamento_Regex = new Regex("^[1-2]{1}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        private static Regex st_TipoOperacaoNotaFiscal_Regex = new Regex("^[1-3]{1}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        /// <summary>
        /// The anchored group means "CRMV" matches as a whole alternative rather than as "CRM" plus
        /// extra text.
        /// </summary>
        private static Regex st_ConselhoProfissional_Regex = new Regex("^(CRM|CRMV|CRO)$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        /// <summary>
        /// Letters only, so the state code must be trimmed before it gets here; " SP" would fail.
        /// </summary>
        private static Regex st_UF_Regex = new Regex("^(AC|AL|AM|AP|BA|CE|DF|ES|GO|MA|MG|MS|MT|PA|PB|PE|PI|PR|RJ|RN|RO|RR|RS|SC|SE|SP|TO)$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        private static Regex st_TipoMotivoPerda_Regex = new Regex("^[1-4]{1}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        private static Regex st_TipoUnidadeInsumo_Regex = new Regex("^[1-3]{1}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        private static Regex st_TipoUnidadeFarmacotecnica_Regex = new Regex("^[1-4]{1}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        /// <summary>
        /// The codes are not consecutive. Because of the anchors, backtracking still finds
        /// two-digit codes: for "10", the alternative "1" leaves a 0 unmatched, so the engine moves
        /// on to "10". "3" on its own fails.
        /// </summary>
        private static Regex st_TipoDocumento_Regex = new Regex("^(1|2|39|4|5|6|7|8|38|10|11|40|13|14|19|20|21|22|50)$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        /// <summary>
        /// A closed list of issuer codes. Since the whole value must equal one entry, the Validate
        /// loops pass this field through XmlAdapter.TrimToLetters first.
        /// </summary>
        private static Regex st_OrgaoExpedidor_Regex = new Regex("^(CRA|CRE|CREA|CRF|DGPC|DPF|IDAMP|IFP|IN|JUNTA|MAER|MEX|MM|OAB|SEJSP|SES|SESP|SJS|SJTC|SSIPT|SSP|VACIV|VAMEN|PM|ITB|CRM|CBM|DIC|CFP|CRO|COREN|CFN|MRE|CRCI|CRB|CRN|CFE|CRC|CRP|CRQ|ANVISA|GOVEST|PREF|CRBM|IPF|CREFITO|CRMV|MTE|CRFA|CORECON)$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        /// <summary>
        /// Allows an empty description; only lengths above 200 fail.
        /// </summary>
        private static Regex st_DescricaoValidacao_Regex = new Regex("^.{0,200}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);


        //Dicionário que associa as enumerações aos objetos Regex
        private static Dictionary<SimpleTypes, Regex> mobjSimpleTypes_Regex_Map = null;

        //Dicionário que associa mensagens de erro ao tipo da enumeração
        private static Dictionary<SimpleTypes, string> mobjSimpleTypes_StringFormat_Map = null;


        //elementos estáticos
        static XmlAdapterValidator()
        {
            //populando mapa das enumerações com suas respectivas expressões regulares
            mobjSimpleTypes_Regex_Map = new Dictionary<SimpleTypes, Regex>();
            // Both maps are created and filled once, before any static member is used. After that
            // they are only read.
            mobjSimpleTypes_StringFormat_Map = new Dictionary<SimpleTypes, string>();

            // Each of the 26 SimpleTypes members gets a pattern here. Because of this, the "no
            // validator" branch in Validate_SimpleType is reached only by a value cast from an
            // undeclared number, such as (SimpleTypes)99.
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_data] = st_data_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_CPF] = st_CPF_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_CNPJ] = st_CNPJ_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_simNao] = st_simNao_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_NumeroNotaFiscal] = st_NumeroNotaFiscal_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_QuantidadeMedicamento] = st_QuantidadeMedicamento_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_Notificacao] = st_Notificacao_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_RegistroMS] = st_RegistroMS_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_CodigoDCB] = st_CodigoDCB_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_Nome] = st_Nome_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_NumeroDocumento] = st_NumeroDocumento_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_Lote] = st_Lote_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_QuantidadeInsumo] = st_QuantidadeInsumo_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_QuantidadeDeInsumoPorUnidadeFarmacotecnica] = st_QuantidadeDeInsumoPorUnidadeFarmacotecnica_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_QuantidadeDeUnidadesFarmacotecnicas] = st_QuantidadeDeUnidadesFarmacotecnicas_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_TipoReceituario] = st_TipoReceituario_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_TipoUsoMedicamento] = st_TipoUsoMedicamento_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_TipoOperacaoNotaFiscal] = st_TipoOperacaoNotaFiscal_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_ConselhoProfissional] = st_ConselhoProfissional_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_UF] = st_UF_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_TipoMotivoPerda] = st_TipoMotivoPerda_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_TipoUnidadeInsumo] = st_TipoUnidadeInsumo_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_TipoUnidadeFarmacotecnica] = st_TipoUnidadeFarmacotecnica_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_TipoDocumento] = st_TipoDocumento_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_OrgaoExpedidor] = st_OrgaoExpedidor_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_DescricaoValidacao] = st_DescricaoValidacao_Regex;

            // Templates are passed to string.Format with the rejected input as {0}. Any literal
            // brace added to a template must be doubled, or formatting throws a FormatException.
            // Each of the 26 members has a template.
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_data] = "Formato da data ({0}) inválido.";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_CPF] = "Formato de CPF ({0}) inválido. O CPF deve possuir 11 digitos numéricos.";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_CNPJ] = "Formato do CNPJ ({0}) inválido. O CNPJ deve possuir 14 digitos numéricos.";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_simNao] = "Valor ({0}) inválido. São aceitos apenas os seguintes valores: (S, N).";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_NumeroNotaFiscal] = "Número da nota fiscal ({0}) inválido. O número da nota fiscal deve possuir de 1 a 9 digitos numéricos.";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_QuantidadeMedicamento] = "Quantidade ({0}) inválida. A quantidade deve possuir de 1 a 6 digitos numéricos.";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_Notificacao] = "Número da notificação ({0}) inválida. O número da notificação deve possuir de 1 a 10 letras ou números.";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_RegistroMS] = "Registro MS ({0}) inválido. O registro MS deve possuir 12 digitos numéricos, sendo que o primeiro digito deve ser obrigatóriamente o valor 1 (Ex.: 1XXXXXXXXXXX)";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_CodigoDCB] = "Código DCB ({0}) inválido. O código DCB deve possuir de 5 digitos numéricos.";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_Nome] = "Nome com formato ({0}) inválido. O nome deve possuir de até 100 caractéres.";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_NumeroDocumento] = "Número de documento ({0}) inválido. O número de documento deve possuir de 1 a 30 caractéres.";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_Lote] = "Lote ({0}) inválido. O lote deve possuir de 1 a 10 caractéres.";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_QuantidadeInsumo] = "Quantidade ({0}) inválida. A quantidade deve ser um número decimal com no máximo 4 casas depois da virgula.";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_QuantidadeDeInsumoPorUnidadeFarmacotecnica] = "Quantidade ({0}) inválida. A quantidade deve ser um número decimal com no máximo 4 casas depois da virgula.";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_QuantidadeDeUnidadesFarmacotecnicas] = "Quantidade ({0}) inválida. A quantidade deve ser um número decimal com no máximo 1 casa depois da virgula.";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_TipoReceituario] = "Tipo da receita ({0}) inválida. O valor da receita deve ser: (1 até 4).";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_TipoUsoMedicamento] = "Tipo do uso do medicamento ({0}) inválido. O valor do tipo do uso do medicamento deve ser: (1 ou 2).";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_TipoOperacaoNotaFiscal] = "Tipo da operação ({0}) da nota fiscal inválida. O valor do tipo da operação da nota fiscal deve ser: (1, 2 ou 3).";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_ConselhoProfissional] = "Conselho profissional ({0}) inválido. O valor do conselho profissional deve ser: (CRM, CRMV ou CRO).";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_UF] = "UF ({0}) inválida. O valor da UF  deve ser: (AC, AL, AM, AP, BA, CE, DF, ES, GO, MA, MG, MS, MT, PA, PB, PE, PI, PR, RJ, RN, RO, RR, RS, SC, SE, SP ou TO)";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_TipoMotivoPerda] = "Tipo do motivo da perda ({0}) inválido. O valor do tipo do motivo da perda deve ser: (1, 2, 3 ou 4).";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_TipoUnidadeInsumo] = "Tipo da unidade ({0}) inválido. O valor do tipo da unidade do insumo deve ser: (1, 2 ou 3).";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_TipoUnidadeFarmacotecnica] = "Tipo da unidade farmacotécnica ({0}) inválida. O valor do tipo da unidade do insumo deve ser: (1, 2 ou 3).";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_TipoDocumento] = "Tipo de documento ({0}) inválido. O valor do tipo de documento deve ser: (1, 2, 39, 4, 5, 6, 7, 8, 38, 10, 11, 40, 13, 14, 19, 20, 21, 22 ou 50).";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_OrgaoExpedidor] = "Orgão expedidor ({0}) inválido. O orgão expedidor deve ser: (CRA, CRE, CREA, CRF, DGPC, DPF, IDAMP, IFP, IN, JUNTA, MAER, MEX, MM, OAB, SEJSP, SES, SESP, SJS, SJTC, SSIPT, SSP, VACIV, VAMEN, PM, ITB, CRM, CBM, DIC, CFP, CRO, COREN, CFN, MRE, CRCI, CRB, CRN, CFE, CRC, CRP, CRQ, ANVISA, GOVEST, PREF, CRBM, IPF, CREFITO, CRMV, MTE, CRFA ou CORECON).";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_DescricaoValidacao] = "Erro no tamanho da descrição da validação: \"({0})\". A descrição da validação deve possuir no máximo 200 caractéres.";
        }

        //métodos 
        public static bool Validate_SimpleType(SimpleTypes simpleType, string input, ref string errorMessage)
        {
            // Returns true when the pattern matches the whole input. On success errorMessage is
            // left untouched, so callers read it only after a false result. A null input makes
            // Regex.IsMatch throw an ArgumentNullException, which is why callers pass
            // already-trimmed strings.
            if (!mobjSimpleTypes_Regex_Map.ContainsKey(simpleType))
            {
                // Reports the missing mapping through the same out-message path as a format error,
                // so callers need no separate handling.
                errorMessage = string.Format("Não existe validador para o tipo '{0}'.", simpleType.ToString());
                return false;
            }

            // The lookup cannot fail here, because ContainsKey was checked just above.
            Regex lobjRegex = mobjSimpleTypes_Regex_Map[simpleType];

            if (!lobjRegex.IsMatch(input))
            {

                // A pattern mismatch with no template falls back to a generic message naming the
                // enum member, not the value.
                if (!mobjSimpleTypes_StringFormat_Map.ContainsKey(simpleType))
                {
                    errorMessage = string.Format("Não existe mensagem de erro para o tipo '{0}'.", simpleType.ToString());
                    return false;
                }

                string lstrErrorMessageFormat = mobjSimpleTypes_StringFormat_Map[simpleType];
                // Example: st_CPF with input "123" gives "Formato de CPF (123) inválido. O CPF
                // deve possuir 11 digitos numéricos."
                errorMessage = string.Format(lstrErrorMessageFormat, input);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks run in order: invoice number, origin CNPJ, destination CNPJ, then a cross-field
        /// rule. The first failure returns at once, so each call reports at most one message. The
        /// tipoOperacaoNotaFiscal and dataNotaFiscal parameters take no part in the result.
        /// </summary>
        private bool Validate_ct_NotaFiscal(ref string errorMessage, string numeroNotaFiscal, string tipoOperacaoNotaFiscal, string dataNotaFiscal, string cnpjOrigem, string cnpjDestino)
        {
            if (!Validate_SimpleType(SimpleTypes.st_NumeroNotaFiscal, numeroNotaFiscal, ref errorMessage))
            { return false; }

            if (!Validate_SimpleType(SimpleTypes.st_CNPJ, cnpjOrigem, ref errorMessage))
            { return false; }

            if (!Validate_SimpleType(SimpleTypes.st_CNPJ, cnpjDestino, ref errorMessage))
            { return false; }

            // Runs only after both CNPJs are known to be 14 digits. The comparison is ordinal
            // string equality on the cleaned values, so "12345678000199" against "12345678000199"
            // is rejected.
            if (cnpjDestino == cnpjOrigem)
            {
                errorMessage = string.Format("CNPJ de origem ({0}) não pode ser igual ao CNPJ de destino ({1}).", cnpjOrigem, cnpjDestino);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates the registration, the lot and the whole-number quantity in that order. It
        /// stops at the first failure, leaving that message in errorMessage.
        /// </summary>
        private bool Validate_ct_Medicamento(ref string errorMessage, string registroMSMedicamento, string numeroLoteMedicamento, string quantidadeMedicamento)
        {
            if (!Validate_SimpleType(SimpleTypes.st_RegistroMS, registroMSMedicamento, ref errorMessage))
            { return false; }

            if (!Validate_SimpleType(SimpleTypes.st_Lote, numeroLoteMedicamento, ref errorMessage))
            { return false; }

            if (!Validate_SimpleType(SimpleTypes.st_QuantidadeMedicamento, quantidadeMedicamento, ref errorMessage))
            { return false; }

            return true;
        }

        /// <summary>
        /// The product code must be a five-digit DCB code, and the supplier CNPJ must be 14 digits.
        /// It stops at the first failing field.
        /// </summary>
        private bool Validate_ct_Insumo(ref string errorMessage, string codigoInsumo, string numeroLoteInsumo, string insumoCNPJFornecedor)
        {
            if (!Validate_SimpleType(SimpleTypes.st_CodigoDCB, codigoInsumo, ref errorMessage))
            { return false; }

            if (!Validate_SimpleType(SimpleTypes.st_Lote, numeroLoteInsumo, ref errorMessage))
            { return false; }

            if (!Validate_SimpleType(SimpleTypes.st_CNPJ, insumoCNPJFornecedor, ref errorMessage))
            { return false; }

            return true;
        }

        /// <summary>
        /// Checks the buyer fields in order and stops at the first failure. Because st_Nome accepts
        /// an empty string, a blank name passes, and the next field checked is the document type.
        /// </summary>
        private bool Validate_ct_Comprador(ref string errorMessage, string nomeComprador, string tipoDocumento, string numeroDocumento, string orgaoExpedidor, string UFEmissaoDocumento)
        {
            if (!Validate_SimpleType(SimpleTypes.st_Nome, nomeComprador, ref errorMessage))
            { return false; }

            if (!Validate_SimpleType(SimpleTypes.st_TipoDocumento, tipoDocumento, ref errorMessage))
            { return false; }

            if (!Validate_SimpleType(SimpleTypes.st_NumeroDocumento, numeroDocumento, ref errorMessage))
            { return false; }

            if (!Validate_SimpleType(SimpleTypes.st_OrgaoExpedidor, orgaoExpedidor, ref errorMessage))
            { return false; }

            if (!Validate_SimpleType(SimpleTypes.st_UF, UFEmissaoDocumento, ref errorMessage))
            { return false; }

            return true;
        }

        /// <summary>
        /// The professional registration number reuses the document-number rule, 1 to 30 characters
        /// of any kind. The council must be CRM, CRMV or CRO.
        /// </summary>
        private bool Validate_ct_Prescritor(ref string errorMessage, string nomePrescritor, string numeroRegistroProfissional, string conselhoProfissional, string UFConselho)
        {
            if (!Validate_SimpleType(SimpleTypes.st_Nome, nomePrescritor, ref errorMessage))
            { return false; }

            if (!Validate_SimpleType(SimpleTypes.st_NumeroDocumento, numeroRegistroProfissional, ref errorMessage))
            { return false; }

            if (!Validate_SimpleType(SimpleTypes.st_ConselhoProfissional, conselhoProfissional, ref errorMessage))
            { return false; }

            if (!Validate_SimpleType(SimpleTypes.st_UF, UFConselho, ref errorMessage))
            { return false; }

            return true;
        }

        /// <summary>
        /// Wraps a message and the row it concerns into a new XmlValidationError. Contains compares
        /// using XmlValidationError's own equality, so whether a repeated message for the same row
        /// is dropped depends on that type.
        /// </summary>
        private void AddValidationError(List<XmlValidationError> validationErrorsList, string errorMessage, object errorData)
        {
            XmlValidationError lobjError = new XmlValidationError();
            lobjError.Description = errorMessage;
            lobjError.ErrorData = errorData;
            if (!validationErrorsList.Contains(lobjError))
            {
                validationErrorsList.Add(lobjError);
            }
        }

        /// <summary>
        /// Runs independent checks on every row of the eight lists loaded for topMessage. A row can
        /// add several errors, one per failed check, but each composite Validate_ct_ call
        /// contributes at most its first failing field. The result is empty when every row passes,
        /// and rows are reported in list order, grouped by operation kind.
        /// </summary>
        public List<XmlValidationError> Validate(TopMessage topMessage)
        {
            //buscando objetos
            List<ViewPurchaseMedicine> purchaseMedicineList = ViewPurchaseMedicine.SelectByMessage(topMessage);
            List<ViewSellMedicine> sellMedicineList = ViewSellMedicine.SelectByMessage(topMessage);
            List<ViewTransferMedicine> transferMedicineList = ViewTransferMedicine.SelectByMessage(topMessage);
            List<ViewLostMedicine> lostMedicineList = ViewLostMedicine.SelectByMessage(topMessage);
            List<ViewPurchaseChemistry> purchaseChemistryList = ViewPurchaseChemistry.SelectByMessage(topMessage);
            List<ViewSellChemistry> sellChemistryList = ViewSellChemistry.SelectByMessage(topMessage);
            List<ViewTransferChemistry> transferChemistryList = ViewTransferChemistry.SelectByMessage(topMessage);
            List<ViewLostChemistry> lostChemistryList = ViewLostChemistry.SelectByMessage(topMessage);

            // One message variable is shared by every check. It is read only right after a false
            // result, which has just overwritten it, so stale text from an earlier failure is
            // never reused.
            string errorMessage = string.Empty;
            List<XmlValidationError> lstErrors = new List<XmlValidationError>();
            // Purchase rows: values are normalized before checking. The invoice number is trimmed
            // and upper-cased, the date is formatted as yyyy-MM-dd, and the CNPJs and registration
            // go through Clean.RemoveSymbols and Trim so that only the bare digits face the
            // patterns.
            foreach (ViewPurchaseMedicine obj in purchaseMedicineList)
            {
                if (!Validate_ct_NotaFiscal(ref errorMessage, obj.TicketSaleNumber.ToString().Trim().ToUpper(), obj.TicketSaleOperationType.ToString(), obj.TicketSaleDate.ToString("yyyy-MM-dd"), Caldazo.Psicotropicos.Lib.Utils.Clean.RemoveSymbols(obj.TicketSaleOriginCNPJ).Trim(), Caldazo.Psicotropicos.Lib.Utils.Clean.RemoveSymbols(obj.TicketSaleDestinyCNPJ).Trim())) AddValidationError(lstErrors, errorMessage, obj);
                if (!Validate_ct_Medicamento(ref errorMessage, Caldazo.Psicotropicos.Lib.Utils.Clean.RemoveSymbols(obj.ProductMS).Trim(), obj.ManufactureGroupNumber.Trim().ToUpper(), obj.PurchaseLength.ToString())) AddValidationError(lstErrors, errorMessage, obj);
            }
            // Sale rows add prescription, prescriber and buyer checks. The issuer field goes
            // through XmlAdapter.TrimToLetters, because st_OrgaoExpedidor accepts only an exact
            // code from its list.
            foreach (ViewSellMedicine obj in sellMedicineList)
            {
                if (!Validate_SimpleType(SimpleTypes.st_TipoReceituario, obj.PrescriptionType.ToString(), ref errorMessage)) AddValidationError(lstErrors, errorMessage, obj);
                if (!Validate_SimpleType(SimpleTypes.st_Notificacao, XmlAdapter.RemoveSymbols(obj.PrescriptionNumber.Trim()), ref errorMessage)) AddValidationError(lstErrors, errorMessage, obj);
                if (!Validate_SimpleType(SimpleTypes.st_TipoUsoMedicamento, obj.UseType.ToString(), ref errorMessage)) AddValidationError(lstErrors, errorMessage, obj);
                if (!Validate_ct_Prescritor(ref errorMessage, obj.DoctorName.Trim(), obj.DoctorProfessionalRegister.ToString().Trim(), obj.DoctorProfessionalConcil.Trim(), obj.DoctorConcilState.Trim())) AddValidationError(lstErrors, errorMessage, obj);
                if (!Validate_ct_Comprador(ref errorMessage, obj.CustomerName.Trim(), obj.CustomerDocumentType.ToString().Trim(), obj.CustomerDocumentNumber.Trim(), XmlAdapter.TrimToLetters(obj.CustomerDispatcher.Trim()), obj.CustomerDocumentState.Trim())) AddValidationError(lstErrors, errorMessage, obj);
                if (!Validate_ct_Medicamento(ref errorMessage, Caldazo.Psicotropicos.Lib.Utils.Clean.RemoveSymbols(obj.ProductMS).Trim(), obj.ManufactureGroupNumber.Trim().ToUpper(), obj.SellLength.ToString())) AddValidationError(lstErrors, errorMessage, obj);
            }
            // Transfer rows follow the same invoice plus medicine checks as purchases, using the
            // transferred quantity.
            foreach (ViewTransferMedicine obj in transferMedicineList)
            {
                if (!Validate_ct_NotaFiscal(ref errorMessage, obj.TicketSaleNumber.ToString().Trim().ToUpper(), obj.TicketSaleOperationType.ToString(), obj.TicketSaleDate.ToString("yyyy-MM-dd"), Caldazo.Psicotropicos.Lib.Utils.Clean.RemoveSymbols(obj.TicketSaleOriginCNPJ).Trim(), Caldazo.Psicotropicos.Lib.Utils.Clean.RemoveSymbols(obj.TicketSaleDestinyCNPJ).Trim())) AddValidationError(lstErrors, errorMessage, obj);
                if (!Validate_ct_Medicamento(ref errorMessage, Caldazo.Psicotropicos.Lib.Utils.Clean.RemoveSymbols(obj.ProductMS).Trim(), obj.ManufactureGroupNumber.Trim().ToUpper(), obj.TransferLength.ToString())) AddValidationError(lstErrors, errorMessage, obj);
            }
            // Loss rows have no invoice. The reason code must be 1 to 4, and the lost quantity is
            // checked as a whole number of up to six digits.
            foreach (ViewLostMedicine obj in lostMedicineList)
            {
                if (!Validate_SimpleType(SimpleTypes.st_TipoMotivoPerda, obj.Motive.ToString(), ref errorMessage)) AddValidationError(lstErrors, errorMessage, obj);
                if (!Validate_ct_Medicamento(ref errorMessage, Caldazo.Psicotropicos.Lib.Utils.Clean.RemoveSymbols(obj.ProductMS).Trim(), obj.ManufactureGroupNumber.Trim().ToUpper(), obj.LostLength.ToString())) AddValidationError(lstErrors, errorMessage, obj);
            }
            // Chemical purchases use the five-digit DCB code instead of a registration. The
            // quantity is turned into text by XmlAdapter.FormatDouble, and the pattern then
            // requires a dot and 1 to 4 decimals, such as "250.5".
            foreach (ViewPurchaseChemistry obj in purchaseChemistryList)
            {
                if (!Validate_ct_NotaFiscal(ref errorMessage, obj.TicketSaleNumber.ToString().Trim().ToUpper(), obj.TicketSaleOperationType.ToString(), obj.TicketSaleDate.ToString("yyyy-MM-dd"), Clean.RemoveSymbols(obj.TicketSaleOriginCNPJ).Trim(), Clean.RemoveSymbols(obj.TicketSaleDestinyCNPJ).Trim())) AddValidationError(lstErrors, errorMessage, obj);
                if (!Validate_ct_Insumo(ref errorMessage, Clean.RemoveSymbols(obj.CodeDCB).Trim(), obj.ManufactureGroupNumber.Trim().ToUpper(), Clean.RemoveSymbols(obj.SupplierCNPJ).Trim())) AddValidationError(lstErrors, errorMessage, obj);
                if (!Validate_SimpleType(SimpleTypes.st_QuantidadeInsumo, XmlAdapter.FormatDouble(obj.PurchaseLength), ref errorMessage)) AddValidationError(lstErrors, errorMessage, obj);
                if (!Validate_SimpleType(SimpleTypes.st_TipoUnidadeInsumo, obj.PurchaseMeasureType.ToString(), ref errorMessage)) AddValidationError(lstErrors, errorMessage, obj);
            }
            // Chemical sales check both the amount per pharmaceutical unit and the number of
            // units. The measure type is checked against values 1 to 3 and the sub-measure type
            // against values 1 to 4.
            foreach (ViewSellChemistry obj in sellChemistryList)
            {
                if (!Validate_SimpleType(SimpleTypes.st_TipoReceituario, obj.PrescriptionType.ToString(), ref errorMessage)) AddValidationError(lstErrors, errorMessage, obj);
                if (!Validate_SimpleType(SimpleTypes.st_Notificacao, obj.PrescriptionNumber.ToString().Trim(), ref errorMessage)) AddValidationError(lstErrors, errorMessage, obj);
                if (!Validate_SimpleType(SimpleTypes.st_TipoUsoMedicamento, obj.UseType.ToString(), ref errorMessage)) AddValidationError(lstErrors, errorMessage, obj);
                if (!Validate_ct_Prescritor(ref errorMessage, obj.DoctorName.Trim(), obj.DoctorProfessionalRegister.ToString().Trim(), obj.DoctorProfessionalConcil.Trim(), obj.DoctorConcilState.Trim())) AddValidationError(lstErrors, errorMessage, obj);
                if (!Validate_ct_Comprador(ref errorMessage, obj.CustomerName.Trim(), obj.CustomerDocumentType.ToString(), obj.CustomerDocumentNumber.Trim(), XmlAdapter.TrimToLetters(obj.CustomerDispatcher.Trim()), obj.CustomerDocumentState.Trim())) AddValidationError(lstErrors, errorMessage, obj);
                if (!Validate_ct_Insumo(ref errorMessage, Clean.RemoveSymbols(obj.CodeDCB).Trim(), obj.ManufactureGroupNumber.Trim().ToUpper(), Clean.RemoveSymbols(obj.SupplierCNPJ).Trim())) AddValidationError(lstErrors, errorMessage, obj);
                if (!Validate_SimpleType(SimpleTypes.st_QuantidadeDeInsumoPorUnidadeFarmacotecnica, XmlAdapter.FormatDouble(obj.SellLength), ref errorMessage)) AddValidationError(lstErrors, errorMessage, obj);
                if (!Validate_SimpleType(SimpleTypes.st_TipoUnidadeInsumo, obj.SellMeasureType.ToString(), ref errorMessage)) AddValidationError(lstErrors, errorMessage, obj);
                if (!Validate_SimpleType(SimpleTypes.st_TipoUnidadeFarmacotecnica, obj.SellSubMeasureType.ToString(), ref errorMessage)) AddValidationError(lstErrors, errorMessage, obj);
                // "0.0" is passed to FormatDouble here. The pattern then requires 1 to 4 integer
                // digits, a dot and exactly one decimal, such as "12.5".
                if (!Validate_SimpleType(SimpleTypes.st_QuantidadeDeUnidadesFarmacotecnicas, XmlAdapter.FormatDouble(obj.SellSubLength, "0.0"), ref errorMessage)) AddValidationError(lstErrors, errorMessage, obj);
            }
            // Chemical transfers repeat the purchase checks, using the transferred quantity and
            // measure type.
            foreach (ViewTransferChemistry obj in transferChemistryList)
            {
                if (!Validate_ct_NotaFiscal(ref errorMessage, obj.TicketSaleNumber.ToString().Trim().ToUpper(), obj.TicketSaleOperationType.ToString(), obj.TicketSaleDate.ToString("yyyy-MM-dd"), Clean.RemoveSymbols(obj.TicketSaleOriginCNPJ).Trim(), Clean.RemoveSymbols(obj.TicketSaleDestinyCNPJ).Trim())) AddValidationError(lstErrors, errorMessage, obj);
                if (!Validate_ct_Insumo(ref errorMessage, Clean.RemoveSymbols(obj.CodeDCB).Trim(), obj.ManufactureGroupNumber.Trim().ToUpper(), Clean.RemoveSymbols(obj.SupplierCNPJ).Trim())) AddValidationError(lstErrors, errorMessage, obj);
                if (!Validate_SimpleType(SimpleTypes.st_QuantidadeInsumo, XmlAdapter.FormatDouble(obj.TransferLength), ref errorMessage)) AddValidationError(lstErrors, errorMessage, obj);
                if (!Validate_SimpleType(SimpleTypes.st_TipoUnidadeInsumo, obj.TransferMeasureType.ToString(), ref errorMessage)) AddValidationError(lstErrors, errorMessage, obj);
            }
            // The supplier CNPJ is checked inside Validate_ct_Insumo and then again on its own.
            // When it is malformed and the code and lot pass, both checks produce the same message
            // for the same row.
            foreach (ViewLostChemistry obj in lostChemistryList)
            {
                if (!Validate_SimpleType(SimpleTypes.st_TipoMotivoPerda, obj.Motive.ToString(), ref errorMessage)) AddValidationError(lstErrors, errorMessage, obj);
                if (!Validate_ct_Insumo(ref errorMessage, Clean.RemoveSymbols(obj.CodeDCB), obj.ManufactureGroupNumber.Trim().ToUpper(), Clean.RemoveSymbols(obj.SupplierCNPJ).Trim())) AddValidationError(lstErrors, errorMessage, obj);
                if (!Validate_SimpleType(SimpleTypes.st_QuantidadeInsumo, XmlAdapter.FormatDouble(obj.LostLength), ref errorMessage)) AddValidationError(lstErrors, errorMessage, obj);
                if (!Validate_SimpleType(SimpleTypes.st_TipoUnidadeInsumo, obj.LostMeasureType.ToString(), ref errorMessage)) AddValidationError(lstErrors, errorMessage, obj);
                if (!Validate_SimpleType(SimpleTypes.st_CNPJ, Clean.RemoveSymbols(obj.SupplierCNPJ).Trim(), ref errorMessage)) AddValidationError(lstErrors, errorMessage, obj);
            }
            // The list is built fresh on each call, so callers own it and can change it freely.
            return lstErrors;
        }
    }
}
