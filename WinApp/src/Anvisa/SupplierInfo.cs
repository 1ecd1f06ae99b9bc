/*
 * Holds a supplier's name and CNPJ as one serializable pair. The constructor sets both values, and
 * each property reads or replaces its value without checking it.
 */
using System;

namespace WinApp.Anvisa
{
    [Serializable]
    public class SupplierInfo
    {
        private string mstrName;
        private string mstrCnpj;

        public string Name
        {
            get { return this.mstrName; }
            set { this.mstrName = value; }
        }

        public string Cnpj
        {
            get { return this.mstrCnpj; }
            set { this.mstrCnpj = value; }
        }

        public SupplierInfo(string name, string cnpj)
        {
            this.mstrName = name;
            this.mstrCnpj = cnpj;
        }
    }
}
