/*
 * Event data for a clicked link in MessageControl. Handlers identify the link by its read-only
 * name, and its text can be replaced.
 */
using System;

namespace TalnoZa.Messages {
	public partial class LinkArgs : EventArgs {
		private String mstrLinkName;		
		private String mstrLinkText;

		public LinkArgs(String linkName, String linkText) {
			this.mstrLinkName = linkName;
			this.mstrLinkText = linkText;
		}

		public String LinkText {
			get { return mstrLinkText; }
			set { mstrLinkText = value; }
		}

		public String LinkName {
			get { return mstrLinkName; }			
		}
	}
}
