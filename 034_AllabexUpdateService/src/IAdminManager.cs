/*
 * Checks admin access: each method returns a bool and passes error text through its out parameter.
 */
namespace Allabex.UpdateService
{
    public interface IAdminManager
    {
        bool IsAdminEnabled(out string error);

        bool IsAdminLocked(out string error);

        bool TryAdminLogin(string userName, string password, out string error);
    }
}
