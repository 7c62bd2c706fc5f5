/*
 * Stands for one run-time property in a property grid. Each read raises the bag's GetValue with a
 * fresh args object, and each write raises SetValue and then ValueChanged. The component argument
 * is never used, so values depend only on the bag and the spec.
 */
using System;
using System.ComponentModel;

namespace Allabex.Core.Utils.PropertyBag
{
    /// <summary>
    /// Describes a <see cref="PropertySpec"/> of a bag to a property grid: the value is read and
    /// written through the bag's GetValue and SetValue events.
    /// </summary>
    public class PropertySpecDescriptor : PropertyDescriptor
    {
        private readonly PropertyBag m_bag;
        private readonly PropertySpec m_item;

        public PropertySpecDescriptor(PropertySpec item, PropertyBag bag, string name, Attribute[] attrs)
            : base(name, attrs)
        {
            m_bag = bag;
            m_item = item;
        }

        public PropertySpec Item
        {
            get { return m_item; }
        }

        /// <summary>
        /// Extra data of the property's value (<see cref="PropertySpec.ExtValue"/>).
        /// </summary>
        public object ItemExtValue
        {
            get { return m_item.ExtValue; }
        }

        public object BagTag
        {
            get { return m_bag.Tag; }
        }

        public string BagName
        {
            get { return m_bag.Name; }
        }

        public int BagUser
        {
            get { return m_bag.User; }
        }

        public override Type ComponentType
        {
            get { return m_bag.GetType(); }
        }

        public override bool IsReadOnly
        {
            // True only when the attributes built from the spec include ReadOnly(true).
            get { return Attributes.Matches(ReadOnlyAttribute.Yes); }
        }

        public override Type PropertyType
        {
            get
            {
                // A missing or unresolvable type name gives null, so the property is shown as a
                // string, the same as when a converter name is given.
                Type type = m_item.TypeName == null ? null : Type.GetType(m_item.TypeName);
                // A converter given as the type shows the value as text through that converter.
                return type == null || typeof(TypeConverter).IsAssignableFrom(type) ? typeof(string) : type;
            }
        }

        public override bool CanResetValue(object component)
        {
            // A property with no default can't be reset. Otherwise reset is offered while the
            // current value differs: with default 5 and current 7 the result is true.
            if (m_item.DefaultValue == null)
            {
                return false;
            }
            return !m_item.DefaultValue.Equals(GetValue(component));
        }

        public override object GetValue(object component)
        {
            PropertySpecEventArgs e = new PropertySpecEventArgs(m_item, null);
            m_bag.OnGetValue(e);
            // If no GetValue handler is attached, Value stays null.
            return e.Value;
        }

        public override void ResetValue(object component)
        {
            SetValue(component, m_item.DefaultValue);
        }

        public override void SetValue(object component, object value)
        {
            m_bag.OnSetValue(new PropertySpecEventArgs(m_item, value));
            OnValueChanged(component, EventArgs.Empty);
        }

        public override bool ShouldSerializeValue(object component)
        {
            object value = GetValue(component);
            // Nothing is serialized when both are null. A null value against a non-null default is
            // serialized.
            if (m_item.DefaultValue == null && value == null)
            {
                return false;
            }
            return value == null || !value.Equals(m_item.DefaultValue);
        }
    }
}
