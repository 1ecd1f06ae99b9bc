using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web.Services;
using System.ComponentModel;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    /// <summary>
    /// Summary description for Sender
    /// </summary>
    [DataObject()]
    public class Sender : PsicoDataObject
    {
        /// <summary>
        /// A sender row extends a company row through COMPANY_ID, in the same way as Drugstore.
        /// </summary>
        public Sender() : base("Sender") { }

        /// <summary>
        /// Construtor
        /// </summary>
        /// <param name="lngID"></param>
        public Sender(long lngID)
            : this()
        {
            string query = string.Format("SELECT d.*,c.* FROM Sender d inner join company c on (c.id=d.company_id) WHERE d.company_id={0}", lngID);
            base.SelectInternal(query);
        }

        #region Campos de tabela

        /// <summary>
        /// Obtém código que informa se a empresa já preencheu o formulário de inscrição ou não.
        /// </summary>
        public bool IsFormFilled
        {
            get
            {
                // Any value other than 1 reads as false. A DBNull column throws in
                // Convert.ToInt16.
                int intValue = Convert.ToInt16(this["IS_FORM_FILLED"]);
                return intValue == 1 ? true : false;
            }
            set
            {
                this["IS_FORM_FILLED"] = value ? 1 : 0;
            }
        }

        /// <summary>
        /// Obtém o campo de controle que verifica se o login e a senha do sender já foram usados alguma vez por alguma outra empresa de Drugstore;
        /// </summary>
        public bool IsLoginUsed
        {
            get
            {
                int intValue = Convert.ToInt16(this["IS_LOGIN_USED"]);
                return intValue == 1 ? true : false;
            }
            set
            {
                this["IS_LOGIN_USED"] = value ? 1 : 0;
            }
        }
        /// <summary>
        /// Obtém o código do emissor
        /// </summary>
        public Int64 Id
        {
            get { return Convert.ToInt64(this["COMPANY_ID"]); }
            set { this["COMPANY_ID"] = value; }
        }

        /// <summary>
        /// Obtém o nome do emissor
        /// </summary>
        public string Name
        {
            get
            {
                if (this["NAME"] == DBNull.Value)
                {
                    return "";
                }
                return (string)this["NAME"];
            }
            set { this["NAME"] = value; }
        }

        /// <summary>
        /// Obtém o e-mail do emissor
        /// </summary>
        public string Email
        {
            get
            {
                if (this["EMAIL"] == DBNull.Value)
                {
                    return "";
                }
                return (string)this["EMAIL"];
            }
            set { this["EMAIL"] = value; }
        }

        /// <summary>
        /// Obtém o CPF do usuário / emissor
        /// </summary>
        public string CPF
        {
            get
            {
                if (this["CPF"] == DBNull.Value)
                {
                    return "";
                }
                return (string)this["CPF"];
            }
            set { this["CPF"] = value; }
        }

        /// <summary>
        /// Obtém a senha utilizada para login.
        /// </summary>
        public string Password
        {
            get
            {
                if (this["PWD"] == DBNull.Value)
                {
                    return "";
                }
                return (string)this["PWD"];
            }
            set { this["PWD"] = value; }
        }
        /// <summary>
        /// Obtém o CNPJ do emissor
        /// </summary>
        public string CNPJ
        {
            get
            {
                if (this["CNPJ"] == DBNull.Value)
                {
                    return "";
                }
                return (string)this["CNPJ"];
            }
            set { this["CNPJ"] = value; }
        }

        /// <summary>
        /// Obter o tipo da natureza jurídica: PF ou PJ.
        /// </summary>
        public int Type
        {
            // The value is read as Int16, so a stored number outside the Int16 range throws.
            get { return Convert.ToInt16(this["TYPE"]); }
            set { this["TYPE"] = value; }
        }
        #endregion

        #region Métodos

        /// <summary>
        /// Obtém todos os emissores
        /// </summary>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Sender> SelectAll()
        {
            Sender srcSender = new Sender();
            return srcSender.SelectInternal(new List<Sender>(), "select d.*,c.* from Sender d INNER JOIN company c on (c.id=d.company_id)") as List<Sender>;
        }

        /// <summary>
        /// Obtém os emissores de acordo com filtro passado, filtro este que busca pelo nome do emissor.
        /// </summary>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(string strFind)
        {
            StringBuilder strbQuery = new StringBuilder();
            string[] strFilterFields = new string[] { "c.Name" };
            strbQuery.Append(" SELECT d.*,c.* FROM Sender d INNER JOIN company c on (c.id=d.company_id) ");
            strbQuery.Append(" WHERE ").Append(SQLFormat.SuperLike(strFilterFields, strFind, SQLFormat.EnumSQLLogic.LOGIC_AND, SQLFormat.EnumSQLLogic.LOGIC_OR));
            return DataObjectRow.DataSource(strbQuery.ToString());
        }
        /// <summary>
        /// Insere um novo emissor, junto com a empresa correspondente.
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static Sender Insert(Sender d)
        {
            return (Sender)d.Insert();
        }

        /// <summary>
        /// Atualiza alguma com os dados em questão
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Update)]
        public static Sender Update(Sender d)
        {
            Company c = new Company(d.Id);
            c.CNPJ = d.CNPJ;
            c.Name = d.Name;
            c.Update();
            return (Sender)d.Update();
        }

        /// <summary>
        /// Exclui o emissor
        /// </summary>
        /// <param name="d"></param>
        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(Sender d)
        {
            Company c = new Company(d.Id);
            d.Delete();
            c.Delete();
        }

        public static bool HaveTopMessage(long id)
        {
            Sender sender = new Sender();
            List<DataObject> list = new List<DataObject>();
            // Unlike Drugstore.HaveTopMessage, this checks the Sender_ID column of TOP_MESSAGE.
            List<DataObject> lstOutput = sender.SelectInternal(list, "SELECT ID FROM TOP_MESSAGE WHERE Sender_ID = ?", id) as List<DataObject>;

            return lstOutput.Count > 0;
        }

        /// <summary>
        /// Obtém o emissor dado um datarow
        /// </summary>
        /// <param name="objOldDataRow"></param>
        /// <returns></returns>
        public static DataRow SelectRow(DataRow objOldDataRow)
        {
            string query = "SELECT c.*,d.* FROM  Sender d INNER JOIN company c on c.id=d.company_id WHERE c.id=?";
            DataSet objDataSet = DataObjectRow.DataSource(query, objOldDataRow["id"]);
            return objDataSet.Tables[0].Rows[0];
        }

        /// <summary>
        /// Exclui o emissor
        /// </summary>
        public override void Delete()
        {
            // The sender row is deleted before its company. If the company delete fails, the
            // sender row is inserted again and the exception is rethrown.
            base.Delete();
            try
            {
                Company company = new Company(this.Id);
                company.Delete();
            }
            catch (Exception ex)
            {
                base.Insert();
                throw ex;
            }
        }

        /// <summary>
        /// Insere um novo emissor, junto com a empresa correspondente.
        /// </summary>
        /// <returns></returns>
        public override DataObject Insert()
        {
            try
            {
                Company c = new Company();
                c.CNPJ = CNPJ;
                c.Name = Name;
                // CompanyType is set to 1 here too, the same value Drugstore uses.
                c.CompanyType = 1;
                c.Insert();
                // The Id is copied before base.Insert, so the new sender row uses the key of the
                // company just created.
                this.Id = c.Id;
                return base.Insert();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Atualiza alguma com os dados em questão
        /// </summary>
        /// <returns></returns>
        public override DataObject Update()
        {
            try
            {
                Company c = new Company(Id);
                c.CNPJ = CNPJ;
                c.Name = Name;
                c.CompanyType = 1;
                c.Update();
                return base.Update();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region Métodos para auxilio a nxDataObject
        /// <summary>
        /// Busca a implementação dos dados desta classe.
        /// </summary>
        /// <returns></returns>
        public override DataObject CreateNew()
        {
            return (new Sender());
        }

        /// <summary>
        /// Este objeto de alteração é obtido apartir de um outro objeto
        /// </summary>
        protected override string[] ReadOnlyFields
        {
            get
            {
                // The company columns come from the join, so they are kept out of writes to the
                // Sender table.
                return new string[] { 
                    "id",
                    "cnpj",
                    "name",
                    "company_type",
                    "region",
                    "licence",
                    "address",
                    "city",
                    "fone",
                    "fax"
                };
            }
        }

        /// <summary>
        /// Chave primária da tabela
        /// </summary>
        protected override string[] PrimaryKeyFields
        {
            get { return new string[] { "company_id" }; }
        }
        #endregion
    }
}
