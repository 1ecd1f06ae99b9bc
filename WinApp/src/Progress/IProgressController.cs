/*
 * Receives a progress control once at initiation and again at termination.
 */
namespace WinApp.Progress
{
    public interface IProgressController
    {
        void InitiateControl(IProgressControl progressControl);
        void TerminateControl(IProgressControl progressControl);
    }
}
