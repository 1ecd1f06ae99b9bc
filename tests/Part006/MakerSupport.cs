using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Tests.Part006
{
    /// <summary>
    /// Test set-up for the maintenance and help menus: the maker's services stand-in
    /// (stubs/maker_services.py, port PSICO_MAKER_PORT), settings, and message boxes.
    /// </summary>
    internal static class MakerSupport
    {
        public static string Url(string path)
        {
            return "http://127.0.0.1:" + Environment.GetEnvironmentVariable("PSICO_MAKER_PORT") + path;
        }

        /// <summary>Sets a setting of an assembly's internal Settings class for this run.</summary>
        public static void SetSetting(Assembly assembly, string settingsClass, string name, object value)
        {
            Type settings = assembly.GetType(settingsClass);
            object instance = settings.GetProperty("Default").GetValue(null, null);
            settings.GetProperty("Item", new[] { typeof(string) }).SetValue(instance, value, new object[] { name });
        }

        public static void SetWinAppSetting(string name, object value)
        {
            SetSetting(typeof(WinApp.Update.Updater).Assembly, "WinApp.Properties.Settings", name, value);
        }

        /// <summary>Pumps the message loop until the condition holds or the time runs out.</summary>
        public static bool PumpUntil(Func<bool> condition, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>
        /// Answers every message box shown while it lives (with its default button) and keeps the
        /// text of each; optionally answers a named form the same way.
        /// </summary>
        public class BoxCloser : IDisposable
        {
            private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            public readonly StringBuilder Texts = new StringBuilder();

            public BoxCloser()
            {
                timer.Interval = 100;
                timer.Tick += delegate
                {
                    // The newest box first: a box opened over another one holds the older one's loop.
                    Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Name == "MessageBoxForm");
                    if (form == null)
                        return;
                    foreach (FieldInfo field in form.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                        if (field.FieldType == typeof(string))
                            Texts.Append(field.GetValue(form)).Append('\n');
                    form.Close();
                };
                timer.Start();
            }

            public void Dispose()
            {
                timer.Dispose();
            }
        }
    }
}
