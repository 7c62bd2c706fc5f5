using System;

namespace Allabex.Core.Utils.PropertyBag
{
    /// <summary>
    /// One property of a <see cref="PropertyBag"/>, defined at run time: its name, category,
    /// description, type, editor, converter, default value and attributes, and the object behind it.
    /// </summary>
    public class PropertySpec
    {
        public PropertySpec(string name, Type type, string category, string description, object defaultValue)
        {
            Name = name;
            TypeName = type == null ? null : type.AssemblyQualifiedName;
            Category = category;
            Description = description;
            DefaultValue = defaultValue;
        }

        /// <summary>
        /// Name shown in the grid.
        /// </summary>
        public string Name { get; set; }

        public string Category { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Assembly-qualified name of the property's type; a type converter's name here makes the
        /// property a text shown through that converter.
        /// </summary>
        public string TypeName { get; set; }

        /// <summary>
        /// Assembly-qualified name of the UITypeEditor that edits the value, or null.
        /// </summary>
        public string EditorTypeName { get; set; }

        /// <summary>
        /// Assembly-qualified name of the TypeConverter of the value, or null.
        /// </summary>
        public string ConverterTypeName { get; set; }

        public object DefaultValue { get; set; }

        /// <summary>
        /// Further attributes of the property (Browsable, ReadOnly...).
        /// </summary>
        public Attribute[] Attributes { get; set; }

        /// <summary>
        /// The object the property stands for (a settings property, a parameter row...).
        /// </summary>
        public object Property { get; set; }

        /// <summary>
        /// Extra data of the value for its editor or converter (a list of choices...).
        /// </summary>
        public object ExtValue { get; set; }
    }
}
