/*
 * Tests an error string for a match and builds a Windows Forms control for it.
 */
using System.Windows.Forms;

namespace WinApp.Sections.Suggestions
{
    public interface ISuggestion
    {
        bool IsErrorMatch(string error);
        Control CreateSuggestionControl(string error);
    }
}
