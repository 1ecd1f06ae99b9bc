using System.Windows.Forms;

namespace TalnoZa.Shortcuts
{
	/// <summary>
	/// abstract interface for tricky shortcuts promotion class to call on these methods.
	/// </summary>
	public interface IShortcutControl
	{
		/// <summary>
		/// Gets each key event, along with the sender that raised it.
		/// </summary>
		void SolveShortcut(object sender, KeyEventArgs e);
		void ShowShortcuts();
		void HideShortcuts();
	}
}
