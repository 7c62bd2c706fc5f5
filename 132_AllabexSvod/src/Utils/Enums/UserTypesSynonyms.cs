namespace Allabex.Svod.Utils.Enums
{
    /// <summary>
    /// The older spelling of the kinds of entry of the users' administration the user tasks use (each the same
    /// kind as the member it returns).
    /// </summary>
    public static class UserTypesSynonyms
    {
        extension(UserTypes)
        {
            public static UserTypes USER => UserTypes.User;
            public static UserTypes GROUP => UserTypes.Group;
            public static UserTypes USERTEMPLATE => UserTypes.UserTemplate;
            public static UserTypes USERTEMPLATEVIEW => UserTypes.UserTemplateView;
        }
    }
}
