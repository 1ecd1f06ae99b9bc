/*
 * Sends an XML document to a remote service with an email and password, and keeps the service's
 * reply. The constructor only stores the three strings. Send computes an MD5 hash of the XML,
 * hex-encodes it, passes everything to EnviaArquivoSNGPC on the sngpc proxy, and stores the reply
 * behind a fixed status heading. Response stays null until Send has returned.
 */
using System;
using System.Text;
using Caldazo.Psicotropicos.Lib.br.gov.anvisa.sngpc;
using System.Net;
using System.Security.Cryptography;

namespace Caldazo.Psicotropicos.Lib.Notification
{
    public class XmlNotification: INotification
    {
        public const string USER_AGENT = "iToolsPsico1.0";

        private String mstrEmail = null;
        private string mstrPassword = null;
        private string mstrXml = null;
        private string mstrResponse = null;

        #region Constructores
        public XmlNotification(String email, String password, String xml)
        {
            this.mstrEmail = email;
            this.mstrPassword = password;
	        this.mstrXml = xml;
	    }
	    #endregion

        #region Function/Properties
        public string Response
        {
            get
            {
                return mstrResponse;
            }
        }

        public string Hash
        {
            get
            {
                // The hash is recomputed from the stored XML on every read; nothing is cached.
                return this.GenerateHash(this.mstrXml);
            }
        }

        public class TrustAllCertificatePolicy : ICertificatePolicy
        {
            public TrustAllCertificatePolicy()
            {
            }

            /// <summary>
            /// Returns true only when the reported certificate problem code is 0.
            /// </summary>
            public bool CheckValidationResult(ServicePoint sp,
                System.Security.Cryptography.X509Certificates.X509Certificate cert,
                WebRequest req, int problem)
            {
                return problem == 0;
            }
        }
	    #endregion

        #region Private/Protected Methods

        public static string ToHexString(byte[] objBuffer)
        {
            StringBuilder sb = new StringBuilder();
	        foreach (byte b in objBuffer)
	        {
	            // X2 writes two uppercase hex digits per byte, so byte 10 becomes "0A" and a
	            // 16-byte MD5 digest becomes 32 characters.
	            sb.AppendFormat("{0:X2}", b);
	        }
            return sb.ToString();
	    }

        private string GenerateHash(String xml)
        {
            ASCIIEncoding objDncoder=new ASCIIEncoding();
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            // Carriage returns, line feeds and tabs are removed before hashing, so the hash covers
            // the XML without them. ASCIIEncoding turns every non-ASCII character into '?' before
            // the bytes are hashed.
            xml=xml.Replace("\r", "").Replace("\n","").Replace("\t","");
            byte[] data = objDncoder.GetBytes(xml);
            data = md5.ComputeHash(data);
            return ToHexString(data);
        }

        public void Send()
        {
            sngpc objSngpc = new sngpc();
            StringBuilder sb = new StringBuilder();
            sb.Append("Status de Envio de Arquivo:").Append("\r\n").Append("\r\n");
            String strHashXml = this.Hash;
            // The email is lowercased before the call, and a null email throws
            // NullReferenceException here. The raw reply is saved first and then replaced by the
            // heading plus that reply.
            mstrResponse = objSngpc.EnviaArquivoSNGPC(this.mstrEmail.ToLower(),
                    this.mstrPassword, this.mstrXml, strHashXml);
            sb.Append(this.mstrResponse);
            this.mstrResponse = sb.ToString();
        }
        #endregion
    }
}
