using System.ComponentModel;
using Allabex.Core.Collections;
using Allabex.Core.Utils.PropertyBag;

namespace Allabex.Core.Utils.TypeConverters
{
    /// <summary>
    /// Offers the values of a property of a property bag from the choice list (<see cref="CaseList"/>)
    /// its spec holds; no other value is taken.
    /// </summary>
    public class CaseValuesCollectionConverter : StringConverter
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
            CaseList list = descriptor == null ? null : descriptor.ItemExtValue as CaseList;
            return new StandardValuesCollection(list == null ? null : list.List);
        }
    }
}
