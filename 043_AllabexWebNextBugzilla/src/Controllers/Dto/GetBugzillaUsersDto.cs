/*
 * Response wrapper holding the user list built by GetBugzillaUsers.
 */
using System.Collections.Generic;

namespace Allabex.WebNext.Bugzilla.Controllers.Dto;

public class GetBugzillaUsersDto
{
    public List<BugzillaUser> users { get; set; }
}
