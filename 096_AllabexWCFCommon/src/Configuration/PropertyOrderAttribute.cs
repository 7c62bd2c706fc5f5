using System;

namespace Allabex.WCF.Common.Configuration
{
    /// <summary>
    /// The place of a property in a property grid (see <see cref="PropertySorter"/>).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        public PropertyOrderAttribute(int order)
        {
            Order = order;
        }

        public int Order { get; private set; }
    }
}
