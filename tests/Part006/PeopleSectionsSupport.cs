using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Tests.Part003;
using Tests.Part004;

namespace Tests.Part006
{
    /// <summary>
    /// Test set-up for the people sections: the key, a fresh database, the culture the masks are
    /// drawn for, a host form, and a hand that answers the modal boxes the sections open.
    /// </summary>
    internal static class PeopleSectionsSupport
    {
        public static void Setup()
        {
            TalnoZaSupport.Register();
            TestDatabase.Create();
        }

        public static Form Host(Control control)
        {
            Form form = new Form();
            form.ClientSize = new System.Drawing.Size(800, 600);
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static T Field<T>(object target, string name)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (f != null)
                    return (T)f.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        public static object Call(object target, string name, params object[] args)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (m != null)
                    return m.Invoke(target, args);
            }
            throw new MissingMethodException(target.GetType().Name, name);
        }

        /// <summary>Every control of type T under root, depth first.</summary>
        public static List<T> All<T>(Control root) where T : Control
        {
            List<T> found = new List<T>();
            foreach (Control c in root.Controls)
            {
                if (c is T)
                    found.Add((T)c);
                found.AddRange(All<T>(c));
            }
            return found;
        }

        public static Control Named(Control root, string name)
        {
            Control[] found = root.Controls.Find(name, true);
            if (found.Length == 0)
                throw new ArgumentException("no control " + name);
            return found[0];
        }

        /// <summary>Types text into the named box of an input control.</summary>
        public static void Type(Control input, string box, string text)
        {
            Named(input, box).Text = text;
        }

        /// <summary>Presses the input control's confirm button (its OnConfirmClicked).</summary>
        public static bool Confirm(Control input)
        {
            return (bool)Call(input, "OnConfirmClicked");
        }

        /// <summary>
        /// Runs action; every modal box it opens is handed to handle, which answers it (or, when
        /// it returns, the box is closed with result).
        /// </summary>
        public static void WithModal(Action action, DialogResult result, Action<Form> handle = null)
        {
            List<Form> seen = new List<Form>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form f in new List<Form>(Application.OpenForms.Cast<Form>()))
                {
                    if (!f.Modal || !f.Visible || seen.Contains(f))
                        continue;
                    seen.Add(f);
                    if (handle != null)
                        handle(f);
                    if (f.Visible)
                        f.DialogResult = result;
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
        }

        /// <summary>Selects row i of a section's table, as a click does.</summary>
        public static void Select(ListView list, int i)
        {
            list.SelectedItems.Clear();
            list.Items[i].Selected = true;
            Application.DoEvents();
        }
    }
}
