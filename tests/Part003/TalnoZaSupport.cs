using System;
using System.Drawing;
using System.Windows.Forms;
using TalnoZa.Security;

namespace Tests.Part003
{
    /// <summary>Test set-up for part 003: the key, a host form, painting and raw input.</summary>
    internal static class TalnoZaSupport
    {
        /// <summary>
        /// Hands the registration the key BlebsGen makes (test set-up only). The key is bound to the
        /// minute, so a minute turning between the two generations is retried.
        /// </summary>
        public static void Register()
        {
            for (int i = 0; i < 3 && !Registration.Instance.IsValid; i++)
                Registration.Instance.SetRegistration(BlebsGen.Generate());
            if (!Registration.Instance.IsValid)
                throw new InvalidOperationException("registration not accepted");
        }

        /// <summary>Shows the control on a form and lets the message loop settle.</summary>
        public static Form Host(Control control)
        {
            Form form = new Form();
            form.StartPosition = FormStartPosition.Manual;
            form.Location = new Point(0, 0);
            form.ClientSize = new Size(600, 400);
            form.Controls.Add(control);
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>Runs the control's own OnPaint into a bitmap; paint faults surface here.</summary>
        public static Bitmap Paint(Control control)
        {
            Bitmap bmp = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bmp, new Rectangle(0, 0, control.Width, control.Height));
            return bmp;
        }

        public static Message KeyDown(Control control, Keys key)
        {
            return Message.Create(control.Handle, 0x100, (IntPtr)(int)key, IntPtr.Zero);
        }

        public static Message Char(Control control, char ch)
        {
            return Message.Create(control.Handle, 0x102, (IntPtr)ch, IntPtr.Zero);
        }
    }
}
