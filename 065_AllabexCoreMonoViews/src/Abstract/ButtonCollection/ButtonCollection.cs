/*
 * A keyed list of button wrappers that attaches each button to a parent control, wires its click
 * and visibility events, and hands layout to a caller-supplied handler. Items are keyed by
 * ButtonWrapper.Key, and items inserted with an empty key get a generated "KEY" name first.
 * Inserting an item, or removing or changing the visibility of one, asks for a new layout only
 * when that item has no Site. Clicks are mapped back to their wrapper through the inner button's
 * Tag and passed to the fire handler. For property grids, each item is exposed as a read-only
 * "#index" property, and the converters give short string forms.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.Linq;
using System.Text;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoViews.Abstract.MonoHostContainer;

namespace Allabex.Core.MonoViews.Abstract.ButtonCollection
{
    [TypeConverter(typeof(CollectionConverter))]
    public class ButtonCollection : KeyedCollection<string, ButtonWrapper>, ICustomTypeDescriptor
    {
        private readonly MonoControl m_parent;
        private readonly MonoAppearanceBase m_buttonAppearance;
        private readonly MonoAppearanceBase m_buttonHotTrackAppearance;
        private readonly MonoAppearanceBase m_buttonPressedAppearance;
        /// <summary>
        /// Called with the clicked wrapper; may be null, in which case clicks are dropped.
        /// </summary>
        private readonly Action<ButtonWrapper> m_fireButtonHandler;
        /// <summary>
        /// Receives a snapshot array of every item whenever layout must be recomputed; may be null.
        /// </summary>
        private readonly CalculateLayoutHandler m_calculateLayoutHandler;

        public ButtonCollection(MonoControl parent, MonoAppearanceBase buttonAppearance,
            MonoAppearanceBase buttonHotTrackAppearance, MonoAppearanceBase buttonPressedAppearance,
            Action<ButtonWrapper> fireButtonHandler, CalculateLayoutHandler calculateLayoutHandler)
        {
            m_parent = parent;
            m_buttonAppearance = buttonAppearance;
            m_buttonHotTrackAppearance = buttonHotTrackAppearance;
            m_buttonPressedAppearance = buttonPressedAppearance;
            m_fireButtonHandler = fireButtonHandler;
            m_calculateLayoutHandler = calculateLayoutHandler;
        }

        public void CalculateLayout(ButtonWrapper[] buttons)
        {
            // Does nothing when no layout handler was supplied.
            m_calculateLayoutHandler?.Invoke(buttons);
        }

        /// <summary>
        /// The base KeyedCollection indexes items by this value, so inserting a second item with an
        /// equal key throws from base.InsertItem.
        /// </summary>
        protected override string GetKeyForItem(ButtonWrapper item)
        {
            return item.Key;
        }


        protected override void ClearItems()
        {
            // Each button is unhooked and disposed before the base list is emptied; no layout pass
            // follows a clear.
            foreach (ButtonWrapper button in this)
            {
                button.VisibleChanged -= ButtonVisibleChangedInternal;
                button.Button.Click -= ButtonClickInternal;
                button.Dispose();
            }
            base.ClearItems();
        }


        /// <summary>
        /// The key is filled in before base.InsertItem runs, because the base class reads the key
        /// through GetKeyForItem during insertion.
        /// </summary>
        protected override void InsertItem(int index, ButtonWrapper item)
        {
            if (item == null) throw new ArgumentNullException();
            bool isSystem = item.Site == null;

            if (string.IsNullOrEmpty(item.Key))
            {
                // Example: if the parent already holds controls named KEY1 and KEY2, an unsited
                // item becomes KEY3; a sited item named "button4" becomes "KEY4".
                string name = isSystem
                    ? CreateName(m_parent.Controls, "KEY")
                    : item.Site.Name.Replace("button", "KEY");
                item.Text = name;
                item.Key = name;
                item.Button.Name = name;
            }

            item.Button.Parent = m_parent;
            item.Button.Click += ButtonClickInternal;
            item.VisibleChanged += ButtonVisibleChangedInternal;
            // Tag links the inner button back to its wrapper, which ButtonClickInternal depends
            // on.
            item.Button.Tag = item;
            base.InsertItem(index, item);
            // Only items without a Site cause a layout pass here.
            if (item.Site == null)
            {
                CalculateLayout(this.ToArray());
            }
        }


        /// <summary>
        /// Tries baseName1, baseName2 and so on until the name is absent from the collection. For a
        /// collection that is neither a ComponentCollection nor a MonoControlCollection nothing
        /// counts as existing, so the result is always baseName1.
        /// </summary>
        private static string CreateName(ICollection collection, string baseName)
        {
            string name;
            int i = 0;
            bool exists;
            do
            {
                i++;
                name = string.Format(CultureInfo.CurrentCulture, "{0}{1}", baseName,
                    i.ToString(CultureInfo.InvariantCulture));

                // A ComponentCollection is checked by name lookup, a MonoControlCollection by Find
                // with false as its second argument.
                exists = (collection is ComponentCollection && ((ComponentCollection)collection)[name] != null) ||
                         (collection is MonoControl.MonoControlCollection &&
                          ((MonoControl.MonoControlCollection)collection).Find(name, false).Length > 0);
            } while (exists);

            return name;
        }

        private void ButtonVisibleChangedInternal(object sender, EventArgs e)
        {
            var btn = sender as ButtonWrapper;
            // Buttons that have a Site do not trigger a layout pass when their visibility changes.
            if (btn != null && btn.Site == null)
            {
                CalculateLayout(this.ToArray());
            }
        }


        protected override void RemoveItem(int index)
        {
            ButtonWrapper item = this[index];
            // Site is read before Dispose, so the layout decision uses the state the item had
            // while it was still live.
            bool isSystem = item.Site == null;

            item.VisibleChanged -= ButtonVisibleChangedInternal;
            item.Button.Click -= ButtonClickInternal;
            item.Dispose();

            // Layout runs after the base removal, so the array passed to the handler no longer
            // contains the removed item.
            base.RemoveItem(index);

            if (isSystem)
            {
                CalculateLayout(this.ToArray());
            }
        }


        private void ButtonClickInternal(object sender, EventArgs e)
        {
            // The sender is the inner MonoButton, not the wrapper; the wrapper is recovered from
            // the Tag set in InsertItem.
            var button = sender as MonoButton;
            if (button != null)
            {
                var buttonWrapper = button.Tag as ButtonWrapper;
                if (buttonWrapper != null)
                {
                    m_fireButtonHandler?.Invoke(buttonWrapper);
                }
            }
        }


        #region ICustomTypeDescriptor

        /// <summary>
        /// These members delegate to TypeDescriptor with noCustomTypeDesc set to true, which keeps
        /// the lookups from calling back into this descriptor.
        /// </summary>
        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// Every descriptor built by GetProperties reads from this collection, so the collection
        /// itself is the owner.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // The attribute filter is ignored and every item is returned.
            return GetProperties();
        }

        public PropertyDescriptorCollection GetProperties()
        {
            // Builds one descriptor per current index, so with three items the grid shows
            // properties "#0", "#1" and "#2". Items added later need a fresh call.
            PropertyDescriptorCollection pds = new PropertyDescriptorCollection(null);
            for (int i = 0; i < Items.Count; i++)
            {
                pds.Add(new ButtonPropertyDescriptor(this, i));
            }
            return pds;
        }

        #endregion
    }


    internal class ButtonCollectionConverter : ExpandableObjectConverter
    {
        public ButtonCollectionConverter()
            : base()
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
            object value, Type destinationType)
        {
            if (destinationType == typeof(string)
                && value is ButtonCollection)
            {
                // Shown in the grid in place of the collection's type name.
                return "(Buttons)";
            }
            else
                return base.ConvertTo(context, culture, value, destinationType);
        }
    }


    public class ButtonConverter : ExpandableObjectConverter
    {
        public ButtonConverter()
            : base()
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
            object value, Type destType)
        {
            if (destType == typeof(string)
                && value is ButtonWrapper)
            {
                var button = (ButtonWrapper)value;
                // Example: a wrapper with key KEY1 is shown as "(KEY1)".
                return "(" + button.Key + ")";
            }
            else
                return base.ConvertTo(context, culture, value, destType);
        }
    }


    /// <summary>
    /// Carries the affected wrapper to event handlers.
    /// </summary>
    public class ButtonEventArgs : EventArgs
    {
        private readonly ButtonWrapper m_button;

        public ButtonEventArgs(ButtonWrapper button)
        {
            m_button = button;
        }


        public ButtonWrapper Button
        {
            get { return m_button; }
        }
    }


    /// <summary>
    /// PropertyDescriptor class for ButtonCollection. This understands
    /// how to get/set an indexed property of type Button in ButtonCollection.
    /// </summary>
    public class ButtonPropertyDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// The descriptor holds a position rather than an item, so it resolves to whatever item
        /// sits at that index when it is read.
        /// </summary>
        private readonly ButtonCollection m_collection = null;
        private readonly int m_index = -1;

        public ButtonPropertyDescriptor(ButtonCollection collection, int idx) :
            base("#" + idx.ToString(), null)
        {
            m_collection = collection;
            m_index = idx;
        }

        public override AttributeCollection Attributes
        {
            get { return new AttributeCollection(null); }
        }

        public override Type ComponentType
        {
            get { return m_collection.GetType(); }
        }

        public override string DisplayName
        {
            get
            {
                try
                {
                    // An index out of range or a null Site makes this throw, and the catch turns
                    // that into a null display name.
                    var btn = m_collection[m_index];
                    return btn.Site.Name;
                }
                catch
                {
                    return null;
                }
            }
        }

        public override string Description
        {
            get
            {
                try
                {
                    var btn = m_collection[m_index];
                    StringBuilder sb = new StringBuilder();
                    // Example: key KEY1 and text KEY1 give "Key = KEY1,Text = KEY1".
                    sb.Append("Key = " + btn.Key);
                    sb.Append(",");
                    sb.Append("Text = " + btn.Text);
                    return sb.ToString();
                }
                catch
                {
                    return null;
                }
            }
        }

        public override bool IsReadOnly
        {
            // The property is read-only: SetValue and ResetValue do nothing, and
            // ShouldSerializeValue returns false, so nothing is written back through this
            // descriptor.
            get { return true; }
        }

        public override string Name
        {
            get { return "#" + m_index.ToString(); }
        }

        public override Type PropertyType
        {
            get
            {
                try
                {
                    // Reports the runtime type of the item, falling back to ButtonWrapper when the
                    // index no longer resolves.
                    return m_collection[m_index].GetType();
                }
                catch
                {
                    return typeof(ButtonWrapper);
                }
            }
        }

        public override bool CanResetValue(object component)
        {
            return true;
        }

        public override object GetValue(object component)
        {
            try
            {
                // Returns null rather than throwing once the collection has shrunk below this
                // index.
                return m_collection[m_index];
            }
            catch
            {
                return null;
            }
        }

        public override void ResetValue(object component) { }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        public override void SetValue(object component, object value) { }
    }
}
