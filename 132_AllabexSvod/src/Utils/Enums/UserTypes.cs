namespace Allabex.Svod.Utils.Enums
{
    /// <summary>
    /// Kinds of entry of the users' administration: users (ordinary, administrators, outside and
    /// exchange users, founders), groups, and the templates users and groups are made from.
    /// </summary>
    public enum UserTypes
    {
        User,
        Admin,
        Group,
        UserTemplate,
        GroupTemplate,
        ExternalUser,
        Person,
        EODUser,
        EODDepartmentUser,
        TemplateUser,
        TemplateDepartmentUser,
        Founder,
        Template,
        TemplateAdmin,

        /// <summary>A template of users opened for viewing only.</summary>
        UserTemplateView
    }
}
