namespace TalnoZa.Sections
{
	/// <summary>
	/// Enumerator that identifies the edge of a Form by name.
	/// </summary>
	public enum TransitionSide{None, Top, Bottom, Right, Left};
}
