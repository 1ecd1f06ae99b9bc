/*
 * Holds one process-wide record of the login company and employee. It is created eagerly in the
 * static constructor and reached through Instance. Every property reads or writes straight through
 * to a single Sender built with the argument 1, so no values are copied or cached here. Changes
 * are pushed on only when Save calls Update. The ILoginInfo members are read-only aliases of the
 * employee email, employee password and company CNPJ properties.
 */
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Notification;

namespace WinApp.Singleton
{
    public class CurrentDrugstore : ILoginInfo
    {
        private static CurrentDrugstore mobjSingleton;
        private Sender mobjSender;

        /// <summary>
        /// The static constructor runs once before the class is first used, so Instance never
        /// returns null.
        /// </summary>
        static CurrentDrugstore()
        {
            mobjSingleton = new CurrentDrugstore();
        }

        public static CurrentDrugstore Instance
        {
            get
            {
                return mobjSingleton;
            }
        }

        /// <summary>
        /// Private, so code outside this class must use Instance rather than create its own
        /// Sender-backed copy.
        /// </summary>
        private CurrentDrugstore()
        {
            mobjSender = new Sender(1);
        }

        public bool IsFormFilled
        {
            get
            {
                return mobjSender.IsFormFilled;
            }
            set
            {
                mobjSender.IsFormFilled = value;
            }
        }

        public bool IsLoginUsed
        {
            get
            {
                return mobjSender.IsLoginUsed;
            }
            set
            {
                mobjSender.IsLoginUsed = value;
            }
        }

        /// <summary>
        /// The company identifier is the Sender's Id field itself, so setting CompanyID changes
        /// which record Update works on.
        /// </summary>
        public long CompanyID
        {
            get
            {
                return mobjSender.Id;
            }
            set
            {
                mobjSender.Id = value;
            }
        }

        public string CompanyCNPJ
        {
            get
            {
                return mobjSender.CNPJ;
            }
            set
            {
                mobjSender.CNPJ = value;
            }
        }

        public string CompanyName
        {
            get
            {
                return mobjSender.Name;
            }
            set
            {
                mobjSender.Name = value;
            }
        }

        public string EmployeeCPF
        {
            get
            {
                return mobjSender.CPF;
            }
            set
            {
                mobjSender.CPF = value;
            }
        }

        public string EmployeeEmail
        {
            get
            {
                return mobjSender.Email;
            }
            set
            {
                mobjSender.Email = value;
            }
        }

        public string EmployeePassword
        {
            get
            {
                return mobjSender.Password;
            }
            set
            {
                mobjSender.Password = value;
            }
        }

        public int Type
        {
            get
            {
                return mobjSender.Type;
            }
            set
            {
                mobjSender.Type = value;
            }
        }

        /// <summary>
        /// None of the setters call Update themselves, so edits made through the properties reach
        /// Update only when Save is called.
        /// </summary>
        public void Save()
        {
            mobjSender.Update();
        }

        #region ILoginInfo Members

        /// <summary>
        /// Read-only for ILoginInfo; setting EmployeeEmail changes this value too, since both read
        /// the same Sender field.
        /// </summary>
        public string Email
        {
            get
            {
                return EmployeeEmail;
            }
        }

        public string Password
        {
            get
            {
                return EmployeePassword;
            }
        }

        public string Cnpj
        {
            get
            {
                return CompanyCNPJ;
            }
        }

        #endregion
    }
}
