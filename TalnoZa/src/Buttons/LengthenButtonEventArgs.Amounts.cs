/*
 * Carries a pixel count and a millisecond count, set by the constructor, to handlers of the
 * delegate declared alongside it.
 */
using System;

namespace TalnoZa.Buttons
{

	public delegate void LengthenButtonEventHandler(object sender, LengthenButtonEventArgs e);

	/// <summary>
	/// Summary description for LengthenButtonEventArgs.
	/// </summary>
	public partial class LengthenButtonEventArgs : EventArgs
	{
		public int LengthenedByPixels;
		public long LengthenedByMilliseconds;

		public LengthenButtonEventArgs(int pixels, long milliseconds)
		{

			LengthenedByPixels = pixels;
			LengthenedByMilliseconds = milliseconds;

		}
	}
}
