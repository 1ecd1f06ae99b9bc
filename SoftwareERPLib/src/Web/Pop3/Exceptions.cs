namespace SoftwareERP.Lib.Web.Pop3
{
	/// 
	/// 	 A POP3ReceiveException object occurs when there is a problem receiving 
	/// 	 mail from a POP server.
	/// 
	/// 
	/// 	 POPReceiveException
	/// 
	public class Pop3ReceiveException : System.Exception
	{
		/// <summary>
		/// ToString returns only this field, without the base message or stack trace. It is null
		/// after the parameterless and two-argument constructors, because the latter passes its
		/// text to the base class only.
		/// </summary>
		private string m_exceptionString;
		/// 
		/// 		 Defaut construtor
		/// 

		public Pop3ReceiveException() : base ()
		{
			this.m_exceptionString=null;
		}

		/// 
		/// 		 Constructor with custom exceptionString.
		/// 

		public Pop3ReceiveException(string exceptionString) : base ()
		{
			this.m_exceptionString=exceptionString;
		}

		/// 
		/// 		 Constructor with custom exceptionString.
		/// 

		public Pop3ReceiveException(string exceptionString, System.Exception ex) : base (exceptionString, ex)
		{
		}

		/// 
		/// 		 Returns the exception string
		/// 

		public override string ToString()
		{
			return this.m_exceptionString;
		}
	}

	/// 
	/// 	 This is occured when there is a missing boundary for
	/// 	 a muli-part email.
	/// 
	/// 
	/// 	 Pop3MissingBoundaryException
	/// 
	public class Pop3MissingBoundaryException : System.Exception
	{
		/// <summary>
		/// Behaves like Pop3ReceiveException: ToString returns only this field, which is null
		/// unless the one-string constructor set it.
		/// </summary>
		private string m_exceptionString;

		/// 
		/// 		 Defaut construtor
		/// 

		public Pop3MissingBoundaryException() : base()
		{
			this.m_exceptionString=null;
		}

		/// 
		/// 		 Constructor with custom exceptionString.
		/// 

		public Pop3MissingBoundaryException(string exceptionString) : base ()
		{
			this.m_exceptionString=exceptionString;
		}

		/// 
		/// 		 Constructor with custom exceptionString.
		/// 

		public Pop3MissingBoundaryException(string exceptionString, System.Exception ex) : base (exceptionString, ex)
		{
		}

		/// 
		/// 		 Returns the exception string
		/// 

		public override string ToString()
		{
			return this.m_exceptionString;
		}


	}

	/// <summary>
	/// Has the same shape as the two exceptions above, including a ToString that can return null.
	/// </summary>
	public class Pop3ConnectException : System.Exception
	{
		private string m_exceptionString;

		/// 
		/// 		 Defaut construtor
		/// 

		public Pop3ConnectException() : base ()
		{
			this.m_exceptionString=null;
		}

		/// 
		/// 		 Constructor with custom exceptionString.
		/// 

		public Pop3ConnectException(string exceptionString) : base ()
		{
			this.m_exceptionString=exceptionString;
		}

		/// 
		/// 		 Constructor with custom exceptionString.
		/// 

		public Pop3ConnectException(string exceptionString, System.Exception ex) : base (exceptionString, ex)
		{
		}

		/// 
		/// 		 Returns the exception string
		/// 

		public override string ToString()
		{
			return this.m_exceptionString;
		}

	}

}
