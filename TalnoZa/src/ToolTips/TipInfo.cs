using System; 

namespace TalnoZa.ToolTips {
    /// <summary>
    /// Object type that contains information to display balloon tooltip help.
    /// </summary>
    public class TipInfo {
        /// <summary>
        /// A tip is empty with a Point.Empty position until it is set.
        /// </summary>
        string mstrText = string.Empty;
        System.Drawing.Point mobjPosition = System.Drawing.Point.Empty; 

        public TipInfo() {

        }

        /// <summary>
        /// The position is taken in screen coordinates, not relative to any control.
        /// </summary>
        public TipInfo(string text, System.Drawing.Point position) {
            mstrText = text;
            mobjPosition = position;             
        }


        /// <summary>
        /// Text to display
        /// </summary>
        public string Text {
            get {
                return mstrText;
            }
            set {
                mstrText = value;
            }
        }

        /// <summary>
        /// Point in screen coordinates where to display the help.
        /// </summary>
        public System.Drawing.Point Position {
            get {
                return mobjPosition;
            }
            set {
                mobjPosition = value;
            }
        }
    }
}
