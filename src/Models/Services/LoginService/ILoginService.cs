/*
 * Checks a user name and password, returning true when they match.
 */
namespace WeltaBex.Models.Services.LoginService
{
    public interface ILoginService
    {
        bool Login(string userName, string password);
    }
}
