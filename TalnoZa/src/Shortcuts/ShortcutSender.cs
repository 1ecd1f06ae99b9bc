/*
 * Walks a control tree to pass key presses to controls that implement IShortcutControl, and to
 * show or hide their shortcut hints.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;

namespace TalnoZa.Shortcuts
{
    /// <summary>
    /// Envia a mensagem para o controle que esta verificando se a tecla pressionada corresponde ao atalho da mesma.
    /// </summary>
    public static class ShortcutSender
    {
        /// <summary>
        /// Stops at the first IShortcutControl on each branch, so its child controls are not
        /// searched. Invisible controls and their subtrees are skipped.
        /// </summary>
        public static void Send(object sender, KeyEventArgs e, ICollection objControlsList)
        {
            foreach (Control objControl in objControlsList)
            {
                if (objControl.Visible)
                {
                    if (objControl is IShortcutControl)
                        ((IShortcutControl)objControl).SolveShortcut(sender, e);
                    else
                        Send(sender, e, objControl.Controls);
                }
            }
        }

        public static void Show(Control objOwnerControl)
        {
            foreach (Control objControl in objOwnerControl.Controls)
            {
                if (objControl.Visible)
                {
                    if (objControl is IShortcutControl)
                    {
                        // The owner rectangle starts at (0,0) because child Location is relative
                        // to the owner. For example, with an owner of 100x50, a child at (99,10)
                        // is included and one at (100,10) is not, since Contains excludes the
                        // right and bottom edges.
                        Rectangle rcOwner = new Rectangle(Point.Empty, objOwnerControl.Size);
                        if (rcOwner.Contains(objControl.Location))
                        {
                            ((IShortcutControl)objControl).ShowShortcuts();
                        }
                    }
                    else
                        Show(objControl);
                }
            }
        }

        /// <summary>
        /// Unlike Show, this does not check Visible, so shortcuts inside hidden containers are
        /// hidden as well.
        /// </summary>
        public static void Hide(Control objOwnerControl)
        {
            foreach (Control objControl in objOwnerControl.Controls)
            {
                if (objControl is IShortcutControl)
                {
                    Rectangle rcOwner = new Rectangle(Point.Empty, objOwnerControl.Size);
                    if (rcOwner.Contains(objControl.Location))
                    {
                        ((IShortcutControl)objControl).HideShortcuts();
                    }
                }
                else
                    Hide(objControl);
            }
        }
    }
}
