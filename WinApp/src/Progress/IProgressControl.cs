/*
 * Read-only current and maximum progress, both as plain integers.
 */
namespace WinApp.Progress
{
    public interface IProgressControl
    {
        int Progress { get; }
        int MaxProgress { get; }
    }
}
