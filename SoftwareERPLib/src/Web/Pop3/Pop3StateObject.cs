/*
 * Carries the state for asynchronous POP3 socket reads, and defines two exception types whose
 * ToString returns a stored text.
 */
using System;
using System.Net.Sockets;
using System.Text;

namespace SoftwareERP.Lib.Web.Pop3
{
    public class Pop3StateObject
    {
        /// <summary>
        /// The socket, a 256-byte receive buffer and a StringBuilder that accumulates received text
        /// travel together to each read callback.
        /// </summary>
        public Socket workSocket = null;
        public const int BufferSize = 256;
        public byte[] buffer = new byte[BufferSize];
        public StringBuilder sb = new StringBuilder();
    }

    public class Pop3SendException : Exception
    {
        private string m_exceptionString;

        public Pop3SendException()
        {
            m_exceptionString = null;
        }
        public Pop3SendException(string exceptionString)
        {
            m_exceptionString = exceptionString;
        }
        /// <summary>
        /// This overload sets the base Message but not m_exceptionString, so ToString returns null;
        /// the single-string overload does the reverse.
        /// </summary>
        public Pop3SendException(string exceptionString, Exception ex)
            : base(exceptionString, ex)
        {

        }

        public override string ToString()
        {
            return m_exceptionString;
        }
    }

    public class Pop3MessageException : Exception
    {
        private string m_exceptionString;

        public Pop3MessageException()
        {
            m_exceptionString = null;
        }
        public Pop3MessageException(string exceptionString)
        {
            m_exceptionString = exceptionString;
        }
        public Pop3MessageException(string exceptionString, Exception ex)
            : base(exceptionString, ex)
        {

        }

        public override string ToString()
        {
            return m_exceptionString;
        }
    }
}
