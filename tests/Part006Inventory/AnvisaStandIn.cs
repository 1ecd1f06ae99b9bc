/*
 * Sends the program's agency requests to a local HTTP server and runs the calling code under pt-BR
 * until the returned handle is disposed. Use reads the port, asks that server to reset through its
 * /reset path, points both agency URL settings at the same port, and only then swaps the culture.
 * Disposing the handle restores both the calling thread's culture and the default culture that new
 * threads take.
 */
using System;
using System.Globalization;
using System.Threading;

namespace Tests.Part006Inventory
{
    /// <summary>
    /// Points the program at the agency stand-in (stubs/anvisa_server.py, port in PSICO_ANVISA_PORT)
    /// and runs the code in the culture the agency's pages are written for (dd/MM/yyyy, "12,5").
    /// </summary>
    internal static class AnvisaStandIn
    {
        public static IDisposable Use()
        {
            string port = Environment.GetEnvironmentVariable("PSICO_ANVISA_PORT");
            if (port == null)
                throw new InvalidOperationException("PSICO_ANVISA_PORT is not set (stubs/services.sh)");
            // The reset request comes before any setting is written, so a server that is not
            // listening makes Use throw with the settings and culture still untouched.
            new System.Net.WebClient().DownloadString("http://127.0.0.1:" + port + "/reset");
            WinApp.Properties.Settings.Default["WinApp_Anvisa_Sngpc"] = "http://127.0.0.1:" + port + "/";
            WinApp.Properties.Settings.Default["WinApp_Anvisa_Datavisa"] = "http://127.0.0.1:" + port + "/datavisa/";
            return new Culture(new CultureInfo("pt-BR"));
        }

        private class Culture : IDisposable
        {
            /// <summary>
            /// Field initializers run before the constructor body, so both previous cultures are
            /// captured before they are replaced.
            /// </summary>
            private readonly CultureInfo old = Thread.CurrentThread.CurrentCulture;
            private readonly CultureInfo oldDefault = CultureInfo.DefaultThreadCurrentCulture;

            public Culture(CultureInfo culture)
            {
                CultureInfo.DefaultThreadCurrentCulture = culture;
                Thread.CurrentThread.CurrentCulture = culture;
            }

            public void Dispose()
            {
                Thread.CurrentThread.CurrentCulture = old;
                CultureInfo.DefaultThreadCurrentCulture = oldDefault;
            }
        }
    }
}
