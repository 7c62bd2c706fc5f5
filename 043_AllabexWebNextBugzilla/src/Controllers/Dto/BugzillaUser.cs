/*
 * User entry returned to the client, mapped field by field from UserItem.
 */
namespace Allabex.WebNext.Bugzilla.Controllers.Dto;

public class BugzillaUser
{
    public string login_name { get; set; }
    public string real_name { get; set; }
    public int user_id { get; set; }
    public string extern_id { get; set; }
}
