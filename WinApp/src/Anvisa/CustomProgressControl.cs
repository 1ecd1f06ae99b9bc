using WinApp.Progress;

namespace WinApp.Anvisa
{
	/// <summary>
	/// Progress of a download: the steps done of the steps expected.
	/// </summary>
	public class CustomProgressControl : IProgressControl
	{
		private int mintProgress;
		private int mintMaxProgress;

		public int Progress
		{
			get { return mintProgress; }
			set { mintProgress = value; }
		}

		public int MaxProgress
		{
			get { return mintMaxProgress; }
			set { mintMaxProgress = value; }
		}
	}
}
