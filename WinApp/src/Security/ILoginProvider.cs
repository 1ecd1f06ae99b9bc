/*
 * Has no access modifier, so it is internal; it checks a user name and password pair.
 */
namespace WinApp.Security
{

    interface ILoginProvider
    {
        bool IsValidLogin(string userName, string password);
    }
}
