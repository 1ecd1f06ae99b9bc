namespace TalnoZa {
	/// <summary>
	/// One entry of a HyperTextBox: the text shown and matched, and the value kept in Tag.
	/// Items compare by reference, so two entries with the same text stay distinct.
	/// </summary>
	public class HyperTextItem {
        private string mstrText;
        private object mobjTag;

        public HyperTextItem(string text) : this(text, null) {
        }

        public HyperTextItem(string text, object value) {
            mstrText = text;
            mobjTag = value;
        }

        public string Text {
            get { return mstrText; }
        }

        public object Tag {
            get { return mobjTag; }
        }
    }
}
