using System;
using Caldazo.Psicotropicos.Lib.Notification;

namespace WinApp.Security
{
    /// <summary>
    /// Aceita o login quando o email e a senha coincidem com os cadastrados da farmácia
    /// (os mesmos que o DlgLogin mostra e que o "esqueci a minha senha" envia).
    /// </summary>
    internal class LoginInfoProvider : ILoginProvider
    {
        private ILoginInfo mobjLoginInfo;

        public LoginInfoProvider(ILoginInfo loginInfo)
        {
            mobjLoginInfo = loginInfo;
        }

        public bool IsValidLogin(string userName, string password)
        {
            // O email não distingue maiúsculas; a senha é comparada exatamente.
            return !string.IsNullOrEmpty(mobjLoginInfo.Email)
                && string.Equals(userName == null ? null : userName.Trim(), mobjLoginInfo.Email.Trim(), StringComparison.OrdinalIgnoreCase)
                && password == mobjLoginInfo.Password;
        }
    }
}
