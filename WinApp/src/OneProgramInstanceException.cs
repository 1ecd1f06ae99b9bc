using System;

namespace WinApp
{
	/// <summary>
	/// Lançada por OneProgramInstance quando outra instância do programa já está em execução.
	/// </summary>
	public class OneProgramInstanceException : Exception
	{
		public OneProgramInstanceException()
			: base("O programa já está sendo executado.")
		{
		}
	}
}
