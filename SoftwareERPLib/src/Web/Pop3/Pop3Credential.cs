/*
 * Holds the user name, password and server name needed to log in to a POP3 server, along with the
 * two command words used to send them. It also defines an exception type for failed logins.
 */
namespace SoftwareERP.Lib.Web.Pop3
{
	using System;

    public class Pop3LoginException : Exception
    {
        /// <summary>
        /// ToString returns this field, which stays null after the parameterless and the (string,
        /// Exception) constructors.
        /// </summary>
        private string m_exceptionString;

        public Pop3LoginException()
        { m_exceptionString = null; }

        public Pop3LoginException(string exceptionString)
        { m_exceptionString = exceptionString; }

        public Pop3LoginException(string exceptionString, Exception ex)
            : base(exceptionString, ex)
        { }

        /// <summary>
        /// Yields only the stored string, without the type name, base message or stack trace.
        /// </summary>
        public override string ToString()
        { return m_exceptionString; }
    }

    public class Pop3Credential
	{
		/// <summary>
		/// "user" and "pass" are the POP3 USER and PASS commands, and SendStrings returns this
		/// array itself, so a caller that changes an entry changes it for this credential.
		/// </summary>
		private string[] m_sendStrings = { "user", "pass" };

		private string m_user, m_pass; 
		private string m_server;

		#region Properties
		public string[] SendStrings
		{
			get
			{
				return m_sendStrings;
			}
		}

		public string User
		{
			get{ return m_user; }
			set{ m_user = value; }
		}

		public string Pass
		{
			get{ return m_pass; }
			set{ m_pass = value; }
		}

		public string Server
		{
			get{ return m_server; }
			set{ m_server = value; }
		}
		#endregion

        public Pop3Credential(string user, string pass, string server)
        {
            m_user = user;
            m_pass = pass;
            m_server = server;
        }

        public Pop3Credential()
        {
            m_user = null;
            m_pass = null;
            m_server = null;
        }
	}
}
