using System.Drawing;

namespace TalnoZa {
	/// <summary>
	/// One entry of a ListSectionItemsControl: an icon (may be null), a title, and a subtitle drawn
	/// bold on the second line, plus a free Tag for caller data.
	/// </summary>
	public class ListSectionItem {
        private object mobjTag;
        public object Tag {
            get { return mobjTag; }
            set { mobjTag = value; }
        }
        private Image mobjImageIcon;
        private string mstrTitle = string.Empty;
        private string mstrSubTitle = string.Empty;

        public ListSectionItem(Image imageIcon, string title, string subTitle) {
            mobjImageIcon = imageIcon;
            mstrTitle = title;
            mstrSubTitle = subTitle;
        }

        public Image ImageIcon {
            get { return mobjImageIcon; }
        }

        public string Title {
            get { return mstrTitle; }
        }

        public string SubTitle {
            get { return mstrSubTitle; }
        }
    }
}
