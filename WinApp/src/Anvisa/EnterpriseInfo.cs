namespace WinApp.Anvisa
{
	/// <summary>
	/// A company the ANVISA login may represent: its name and the site's id for it.
	/// </summary>
	public class EnterpriseInfo
	{
		private string mstrName;
		private string mstrId;

		public string Name
		{
			get { return mstrName; }
			set { mstrName = value; }
		}

		public string Id
		{
			get { return mstrId; }
			set { mstrId = value; }
		}

		public override string ToString()
		{
			return mstrName;
		}
	}
}
