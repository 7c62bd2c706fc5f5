using System;

namespace Allabex.Reports.DomainObjects.Report
{
    /// <summary>
    /// A description given by the key of its text in the resources (Allabex.Reports.DomainObjects.LocalizableResources)
    /// of the described type's assembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizedDescriptionAttribute : Attribute
    {
        public LocalizedDescriptionAttribute(string resourceKey) => ResourceKey = resourceKey;

        public string ResourceKey { get; }
    }
}
