using System;

namespace Allabex.Core.Configuration.Attributes
{
    /// <summary>
    /// Marks a setting of a configuration section that belongs to a connection profile.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class KSProfileAttribute : Attribute
    {
        public KSProfileAttribute(bool inProfile)
        {
            InProfile = inProfile;
        }

        public bool InProfile { get; private set; }
    }
}
