using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Tests.Part006Start
{
    /// <summary>
    /// Drives the modal windows a call opens: each step runs on the newest modal window (one step
    /// per timer tick); when the steps are used up, every window left open is closed.
    /// Returns the windows seen, in the order they opened.
    /// </summary>
    internal static class ModalScript
    {
        public static List<Form> Run(Action modalCall, params Action<Form>[] steps)
        {
            List<Form> seen = new List<Form>();
            Queue<Action<Form>> queue = new Queue<Action<Form>>(steps);
            DateTime limit = DateTime.Now.AddSeconds(60);
            Timer timer = new Timer();
            timer.Interval = 150;
            timer.Tick += delegate
            {
                List<Form> open = Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList();
                foreach (Form f in open)
                    if (!seen.Contains(f))
                        seen.Add(f);
                if (open.Count == 0)
                    return;
                Form top = open[open.Count - 1];
                if (queue.Count > 0 && DateTime.Now < limit)
                {
                    try
                    {
                        queue.Peek()(top);
                        queue.Dequeue();
                    }
                    catch (NotYet)
                    {
                    }
                }
                else
                    top.Close();
            };
            timer.Start();
            try
            {
                modalCall();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return seen;
        }

        private class NotYet : Exception
        {
        }

        /// <summary>A step that waits (tick after tick) until the condition holds.</summary>
        public static Action<Form> Until(Func<Form, bool> condition)
        {
            return f => { if (!condition(f)) throw new NotYet(); };
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }
    }
}
