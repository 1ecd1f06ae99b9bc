/*
 * Three icon kinds valued 0 to 2, so Information is the default.
 */
namespace WinApp.Messages
{
    public enum MessageIcon
    { 
        Information,
        Warning,
        Error
    }
}
