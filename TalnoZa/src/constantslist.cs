/*
 * An ordered list of name/value pairs that can be searched in either direction. Names and Values
 * build new arrays in list order on every read. GetNameValues returns the live list itself, so
 * changes made through it affect later lookups. Each lookup returns the first match in list order,
 * or null when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TalnoZa
{
    public class ConstantsList
    {
        private List<NameValue> mobjNameValuesList = new List<NameValue>();

        public ConstantsList(params NameValue[] nameValues)
        {
            mobjNameValuesList.AddRange(nameValues);
        }

        public List<NameValue> GetNameValues()
        {
            return mobjNameValuesList;
        }

        public string[] Names
        {
            get
            {
                List<string> objNames = new List<string>();
                foreach (NameValue nv in mobjNameValuesList)
                {
                    objNames.Add(nv.Name);
                }
                return objNames.ToArray();
            }
        }

        public object[] Values
        {
            get
            {
                List<object> objValues = new List<object>();
                foreach (NameValue nv in mobjNameValuesList)
                {
                    objValues.Add(nv.Value);
                }
                return objValues.ToArray();
            }
        }

        public string GetNameByValue(object value)
        {
            foreach (NameValue nv in mobjNameValuesList)
            {
                // The argument is converted with Convert.ToInt32 before the comparison, so only
                // entries holding a boxed int can match. With an entry ("A", 2), passing 2L or "2"
                // returns "A", but an entry holding 2L never matches. A null or DBNull argument
                // returns null.
                if (value != DBNull.Value && value != null && nv.Value.Equals(Convert.ToInt32(value)))
                    return nv.Name;
            }

            return null;
        }

        public object GetValueByName(string name)
        {
            foreach (NameValue nv in mobjNameValuesList)
            {
                // string.Compare without options is case- and culture-sensitive. A null name
                // matches an entry whose Name is null.
                if (string.Compare(name, nv.Name) == 0)
                    return nv.Value;
            }

            return null;
        }

        /// <summary>
        /// Both members of a pair stay writable after it is added, so renaming a pair or changing
        /// its value changes later lookups.
        /// </summary>
        public class NameValue
        {
            private string mstrName;
            private object mobjValue;

            public NameValue(string name, object value)
            {
                mstrName = name;
                mobjValue = value;
            }

            public string Name
            {
                get { return mstrName; }
                set { mstrName = value; }
            }

            public object Value
            {
                get { return mobjValue; }
                set { mobjValue = value; }
            }
        }
    }
}
