using System;

namespace Allabex.Core.Configuration.Attributes
{
    /// <summary>
    /// The group a setting is shown under in the platform's settings forms.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class KSCategoryAttribute : Attribute
    {
        public KSCategoryAttribute(string category)
        {
            Category = category;
        }

        public string Category { get; }
    }
}
