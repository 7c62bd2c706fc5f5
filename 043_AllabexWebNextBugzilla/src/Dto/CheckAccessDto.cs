/*
 * Response of BugSettingsController.CheckAccess carrying the Bugzilla access flag.
 */
namespace Allabex.WebNext.Bugzilla.Dto
{
    public class CheckAccessDto
    {
        public bool hasAccess;
    }
}
