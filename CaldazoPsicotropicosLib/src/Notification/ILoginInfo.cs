using System;

namespace Caldazo.Psicotropicos.Lib.Notification
{
	/// <summary>
	/// Summary description for ILoginInfo.
	/// </summary>
	public interface ILoginInfo
	{	
		/// <summary>
		/// Email cadastrado no sistema
		/// </summary>
		String Email	{get;}
		
		/// <summary>
		/// Senha do cliente cadastrada no sistema
		/// </summary>
		String Password	{get;}
		
		/// <summary>
		/// Cnpj da farmacia
		/// </summary>
		String Cnpj		{get;}

	}
}
