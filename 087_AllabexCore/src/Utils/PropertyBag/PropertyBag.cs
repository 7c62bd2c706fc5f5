using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Allabex.Core.Utils.PropertyBag
{
    /// <summary>
    /// An object for a property grid whose properties are defined at run time
    /// (<see cref="Properties"/>); the grid reads and writes their values through the
    /// <see cref="GetValue"/> and <see cref="SetValue"/> events.
    /// </summary>
    public class PropertyBag : ICustomTypeDescriptor
    {
        private const string UITypeEditorTypeName = "System.Drawing.Design.UITypeEditor, System.Drawing, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a";

        private readonly PropertySpecCollection m_properties = new PropertySpecCollection();

        public PropertyBag()
        {
            User = -1;
        }

        /// <param name="code">code of the object whose properties the bag holds</param>
        /// <param name="name">name of the object, shown in the titles of the property editors</param>
        public PropertyBag(string code, string name)
            : this()
        {
            Code = code;
            Name = name;
        }

        public string Code { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// What the bag belongs to (an outcome identifier, an outcome info...).
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// The user the values are for; -1 for none (common values).
        /// </summary>
        public int User { get; set; }

        public PropertySpecCollection Properties
        {
            get { return m_properties; }
        }

        /// <summary>
        /// Asks for the value of a property: the handler sets e.Value.
        /// </summary>
        public event PropertySpecEventHandler GetValue;

        /// <summary>
        /// Hands over a new value of a property (e.Value).
        /// </summary>
        public event PropertySpecEventHandler SetValue;

        protected internal virtual void OnGetValue(PropertySpecEventArgs e)
        {
            if (GetValue != null)
            {
                GetValue(this, e);
            }
        }

        protected internal virtual void OnSetValue(PropertySpecEventArgs e)
        {
            if (SetValue != null)
            {
                SetValue(this, e);
            }
        }

        AttributeCollection ICustomTypeDescriptor.GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        string ICustomTypeDescriptor.GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        string ICustomTypeDescriptor.GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        TypeConverter ICustomTypeDescriptor.GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
        {
            return null;
        }

        object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
        {
            return ((ICustomTypeDescriptor)this).GetProperties(new Attribute[0]);
        }

        /// <summary>
        /// One descriptor per property, in the order of <see cref="Properties"/>, keeping those that
        /// match all the given attributes (e.g. Browsable(true) drops the hidden ones).
        /// </summary>
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            List<PropertyDescriptor> props = new List<PropertyDescriptor>();
            foreach (PropertySpec property in m_properties)
            {
                List<Attribute> attrs = new List<Attribute>();
                if (property.Category != null)
                {
                    attrs.Add(new CategoryAttribute(property.Category));
                }
                if (property.Description != null)
                {
                    attrs.Add(new DescriptionAttribute(property.Description));
                }
                if (property.EditorTypeName != null)
                {
                    attrs.Add(new EditorAttribute(property.EditorTypeName, UITypeEditorTypeName));
                }
                if (property.ConverterTypeName != null)
                {
                    attrs.Add(new TypeConverterAttribute(property.ConverterTypeName));
                }
                else if (property.TypeName != null)
                {
                    // A converter given as the type converts the value (see PropertySpec.TypeName).
                    Type type = Type.GetType(property.TypeName);
                    if (type != null && typeof(TypeConverter).IsAssignableFrom(type))
                    {
                        attrs.Add(new TypeConverterAttribute(property.TypeName));
                    }
                }
                if (property.Attributes != null)
                {
                    attrs.AddRange(property.Attributes);
                }

                PropertySpecDescriptor descriptor = new PropertySpecDescriptor(property, this, property.Name, attrs.ToArray());
                bool matches = true;
                if (attributes != null)
                {
                    foreach (Attribute attribute in attributes)
                    {
                        if (!descriptor.Attributes.Contains(attribute))
                        {
                            matches = false;
                            break;
                        }
                    }
                }
                if (matches)
                {
                    props.Add(descriptor);
                }
            }
            return new PropertyDescriptorCollection(props.ToArray());
        }

        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }
    }
}
