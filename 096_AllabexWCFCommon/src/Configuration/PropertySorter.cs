/*
 * Orders the properties a property grid shows for an object by their PropertyOrderAttribute.
 * Ordinal name order breaks ties, and properties without the attribute come after all the numbered
 * ones.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Allabex.WCF.Common.Configuration
{
    /// <summary>
    /// Lists an object's properties in the order of their <see cref="PropertyOrderAttribute"/>
    /// (properties without one go last, by name).
    /// </summary>
    public class PropertySorter : ExpandableObjectConverter
    {
        /// <summary>
        /// Returning true makes the grid ask GetProperties for the sub-properties.
        /// </summary>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value, attributes);
            // A missing attribute counts as int.MaxValue. For example, orders 60 and 40 plus two
            // unnumbered properties B and A give 40, 60, A, B.
            var ordered = properties.Cast<PropertyDescriptor>()
                .Select(p => new
                {
                    p.Name,
                    Order = p.Attributes[typeof(PropertyOrderAttribute)] is PropertyOrderAttribute attribute ? attribute.Order : int.MaxValue
                })
                .OrderBy(p => p.Order)
                .ThenBy(p => p.Name, StringComparer.Ordinal)
                .Select(p => p.Name)
                .ToArray();
            return properties.Sort(ordered);
        }
    }
}
