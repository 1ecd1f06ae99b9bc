using Microsoft.Win32;

namespace WinApp.RegistryData
{
    /// <summary>
    /// Chave do registro do usuário onde o programa guarda as suas configurações.
    /// </summary>
    public class AppRegistry
    {
        private const string USER_KEY_PATH = "Software\\Caldazo\\Psicotropicos";

        private static AppRegistry mobjSingleton = new AppRegistry();

        public static AppRegistry Instance
        {
            get { return mobjSingleton; }
        }

        private AppRegistry()
        {
        }

        /// <summary>
        /// A chave do programa em HKEY_CURRENT_USER, criada se ainda não existir.
        /// </summary>
        public RegistryKey UserKey
        {
            get { return Registry.CurrentUser.CreateSubKey(USER_KEY_PATH); }
        }
    }
}
