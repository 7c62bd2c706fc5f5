using System;

namespace Allabex.Core.Configuration.Attributes
{
    /// <summary>
    /// Whether a setting is offered in the form that updates the configuration; two attributes
    /// with the same value are equal, so an instance can serve as a filter.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class KSUpdateBrowsableAttribute : Attribute
    {
        public KSUpdateBrowsableAttribute(bool browsable)
        {
            Browsable = browsable;
        }

        public bool Browsable { get; }
    }
}
