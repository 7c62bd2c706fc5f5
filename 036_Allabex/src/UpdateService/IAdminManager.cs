/*
 * Checks admin availability and logins, reporting failures through error.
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
