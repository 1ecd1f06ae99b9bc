/*
 * Holds a text and an image for a button entry, set through the constructor or the properties. The
 * internal RefreshRequired delegate lets an owner be told, with the button as sender, when Refresh
 * runs.
 */
using System;
using System.Drawing;

namespace TalnoZa.Buttons {
    public class LengthenButton {
        private string mstrText = string.Empty;
        private Image mobjPicture;

        public LengthenButton() {
        }

        public LengthenButton(string text,
            Image picture) {
            mstrText = text;
            mobjPicture = picture;
        }

        public string Text {
            get { return mstrText; }
            set { mstrText = value; }
        }

        public Image Picture {
            get { return mobjPicture; }
            set { mobjPicture = value; }
        }

        internal EventHandler RefreshRequired;

        private void Refresh() {
            if (RefreshRequired != null) {
                RefreshRequired(this, EventArgs.Empty);
            }
        }
    }
}
