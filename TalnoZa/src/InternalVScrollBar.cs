/*
 * Replaces the default keyboard handling of a vertical scroll bar. Up, Down, PageUp, PageDown and
 * Enter key presses are turned into events so the owner can decide how to move.
 */
using System;
using System.Windows.Forms;

namespace TalnoZa
{
    /// <summary>
    /// Internal VScrollbar Class
    /// </summary>
    public class InternalVScrollBar : VScrollBar
    {
        #region Events

        public event EventHandler KeyUpPressed;
        public event EventHandler KeyDownPressed;
        public event EventHandler KeyPageUpPressed;
        public event EventHandler KeyPageDownPressed;
        public event EventHandler KeyEnterPressed;

        #endregion

        /// <summary>
        /// A handled key returns without calling base.WndProc, so the scroll bar's own value does
        /// not change for it. Other keys and every other message go through the normal processing.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch ((Win32.WindowMessages)m.Msg)
            {
                case Win32.WindowMessages.WM_KEYDOWN:
                    // For WM_KEYDOWN the virtual-key code arrives in WParam, so casting it to Keys
                    // identifies the key.
                    switch ((Keys)(int)m.WParam)
                    {
                        case Keys.Up:
                            if (KeyUpPressed != null)
                                KeyUpPressed(this, EventArgs.Empty);
                            return;
                        case Keys.Down:
                            if (KeyDownPressed != null)
                                KeyDownPressed(this, EventArgs.Empty);
                            return;

                        case Keys.PageUp:
                            if (KeyPageUpPressed != null)
                                KeyPageUpPressed(this, EventArgs.Empty);
                            return;

                        case Keys.PageDown:
                            if (KeyPageDownPressed != null)
                                KeyPageDownPressed(this, EventArgs.Empty);
                            return;
                        case Keys.Enter:
                            if (KeyEnterPressed != null)
                                KeyEnterPressed(this, EventArgs.Empty);
                            return;
                    }
                    // Unlisted keys fall out of the switch to the base handler below.
                    break;
            }
            base.WndProc(ref m);
        }
    }
}
