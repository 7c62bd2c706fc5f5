/*
 * A TypeConverter that gives PropertyGrid a fixed property order. Properties are sorted by the
 * "order" column of each property's SmuObjDiscr row in ascending order, and ties are broken by
 * ordinal name comparison. Descriptors with no property object are ranked as order 0.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Allabex.Core.Utils.PropertyBag;
using Allabex.Core.Utils;

namespace Allabex.SMU.WinViews.UI.PropertyGridL
{
    public class SmuPropertySorter : ExpandableObjectConverter
    {
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, Object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(value, attributes);

            var orderArrayList = new ArrayList();
            foreach (PropertyDescriptor item in pdc)
            {
                // Every descriptor is cast to PropertySpecDescriptor, and a non-null property to
                // SmuObjDiscr. Any other type throws an InvalidCastException.
                object prop = ((PropertySpecDescriptor)item).Item.Property;
                if (prop != null)
                {
                    // An empty or DBNull order counts as 0. For example, orders "2", empty and "1"
                    // rank as 2, 0 and 1, so the listing becomes 0, 1, 2.
                    var order = Convert.ToInt32(((SmuObjDiscr) prop).Row["order"].ToString().IsDBNullOrEmpty() ? "0" : ((SmuObjDiscr)prop).Row["order"].ToString());
                    orderArrayList.Add(new PropertyOrderPair(item.Name, order));
                }
                else
                    orderArrayList.Add(new PropertyOrderPair(item.Name, 0));
            }

            orderArrayList.Sort();

            var list = new ArrayList();
            foreach (PropertyOrderPair pair in orderArrayList)
            {

                    list.Add(pair.Name);
            }

            // Pass the sorted list of properties to the sort method for the PropertyDescriptor collection.

            return pdc.Sort((string[])list.ToArray(typeof(string)));
        }

        public class PropertyOrderPair : IComparable
        {
            private readonly string _name;
            private readonly int _order;
            public PropertyOrderPair(string name, int order)
            {
                _order = order;
                _name = name;
            }

            public string Name
            {
                get
                {
                    return _name;
                }
            }
            /// <summary>
            /// Lower order comes first. (0,"x") against (3,"y") gives -1. Equal orders compare
            /// names ordinally, so (1,"b") against (1,"a") is positive and "a" is listed first.
            /// </summary>
            public int CompareTo(Object obj)
            {
                int otherOrder = ((PropertyOrderPair)obj)._order;
                if (otherOrder == _order)
                {
                    string otherName = ((PropertyOrderPair)obj)._name;
                    return String.CompareOrdinal(_name, otherName);
                }
                if (otherOrder > _order) return -1;
                return 1;
            }
        }
    }
}
