/*
 * Event data that carries the LengthenButton an event concerns; the constructor rejects a null
 * button with ArgumentNullException.
 */
using System;

namespace TalnoZa.Buttons
{
    public partial class LengthenButtonEventArgs : EventArgs
    {
        private LengthenButton mobjButton;

        public LengthenButtonEventArgs(LengthenButton button)
        {
            if (button == null)
                throw new ArgumentNullException("button");

            mobjButton = button;
        }

        public LengthenButton Button
        {
            get { return mobjButton; }
        }
    }
}
