/*
 * Gives the shape of an event notification body: Type says what happened and ProfileId which
 * profile it concerns. EventTypes gathers known Type values as string constants; the controller
 * only checks Type for null and does not match it against these.
 */
namespace Allabex.Poib.Connector.Dto;

public class EventDto
{
    public string Type { get; set; }

    public string ProfileId { get; set; }
}

public class EventTypes
{
    public const string RegisterUser = "register_user";
    public const string BlockUser = "block_user";
    public const string UpdateUser = "update_user";
    public const string ChangeUerRoles = "change_user_roles";
    public const string ChangeAccountRoleByGlobalCredentials = "change_account_role_by_global_credentials";
    public const string ChangeRolesActivity = "change_roles_activity";
    public const string BlockUserUser = "block_user_user";
    public const string AddGlobalCredentials = "add_global_credentials";
    public const string ChangeGlobalCredentialsState = "change_global_credentials_state";
    public const string ChangeGlobalCredentials = "change_global_credentials";
    public const string ChangeAccountRoleByJobCombinations = "change_account_role_by_job_combinations";
}
