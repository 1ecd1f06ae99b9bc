/*
 * Data for one tab entry: a title and subtitle fixed at construction, plus a Tag for data owned by
 * the caller.
 */
namespace TalnoZa {
	public class TabExItem {
        private object mobjTag;
        /// <summary>
        /// The class never reads this; it only stores whatever object the caller attaches.
        /// </summary>
        public object Tag {
            get { return mobjTag; }
            set { mobjTag = value; }
        }
        private string mstrTitle = string.Empty;
        private string mstrSubTitle = string.Empty;

        public TabExItem(string title, string subTitle) {
            mstrTitle = title;
            mstrSubTitle = subTitle;
        }

        public string Title {
            get { return mstrTitle; }            
        }

        public string SubTitle {
            get { return mstrSubTitle; }            
        }
    }
}
