namespace WinApp.Anvisa
{
	/// <summary>
	/// One conflicting record of a ConflictGroup.
	/// </summary>
	public class ConflictInfo
	{
	}
}
