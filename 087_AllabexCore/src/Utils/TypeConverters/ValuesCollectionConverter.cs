using System.Collections;
using System.ComponentModel;
using Allabex.Core.Utils.PropertyBag;

namespace Allabex.Core.Utils.TypeConverters
{
    /// <summary>
    /// Offers the values of a property of a property bag from the list its spec holds
    /// (<see cref="PropertySpec.ExtValue"/>, e.g. "Нет"/"Да"); no other value is taken.
    /// </summary>
    public class ValuesCollectionConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            PropertySpecDescriptor descriptor = context == null ? null : context.PropertyDescriptor as PropertySpecDescriptor;
            return new StandardValuesCollection(descriptor == null ? null : descriptor.ItemExtValue as ICollection);
        }
    }
}
