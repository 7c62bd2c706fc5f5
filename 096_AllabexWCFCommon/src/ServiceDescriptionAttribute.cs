using System;

namespace Allabex.WCF.Common
{
    /// <summary>
    /// Names a service server class for its host: Name identifies it, DisplayName and Description
    /// are shown to the user.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ServiceDescriptionAttribute : Attribute
    {
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string Description { get; set; }
    }
}
