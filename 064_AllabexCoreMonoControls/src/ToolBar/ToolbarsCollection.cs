/*
 * Keeps the toolbars owned by a ToolbarsManager as a keyed collection that refuses duplicate and
 * empty keys, and keeps each toolbar wired both to the collection and to the manager's dock areas.
 * Every add path goes through InternalAdd. It subscribes the collection to the toolbar's
 * property-change event, docks the toolbar when a manager is set and raises a Toolbars change.
 * InternalRemove undoes those steps. Property changes from a toolbar come back through
 * OnSubObjectPropChanged and are raised again under the Toolbars id. The nested converter and
 * descriptor let a property grid list each toolbar as an entry named by its index and key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.ToolBar
{
    public class ToolbarsCollection : KeyedSubObjectsCollectionBase, IEnumerable<Toolbar>
    {
        #region ToolbarsCollectionConverter Class

        /// <summary>
        /// Expands the collection in a property grid into one entry per toolbar.
        /// </summary>
        public class ToolbarsCollectionConverter : TypeConverter
        {
            public ToolbarsCollectionConverter()
            {
            }

            public override bool GetPropertiesSupported(ITypeDescriptorContext context)
            {
                return true;
            }

            public override PropertyDescriptorCollection GetProperties(
                ITypeDescriptorContext context, object value, Attribute[] attributes)
            {
                // Stays null for an empty collection or for a value of another type, so nothing is
                // listed under it.
                PropertyDescriptorCollection properties = null;

                ToolbarsCollection toolbars = value as ToolbarsCollection;
                if (toolbars != null && toolbars.Count > 0)
                {
                    PropertyDescriptor[] propertyArray = new PropertyDescriptor[toolbars.Count];
                    int i = 0;
                    // Width of the largest index, used to left-pad shorter indices so the names
                    // line up. With 12 toolbars digits is 2, so toolbar 3 with key Main is named "
                    // 3 - Main".
                    int digits = (toolbars.Count - 1).ToString().Length;

                    foreach (Toolbar toolbar in toolbars)
                    {
                        // Display the index and the key
                        StringBuilder sb = new StringBuilder();
                        string index = i.ToString();

                        if (index.Length < digits)
                            sb.Append(new string(' ', digits - index.Length));

                        sb.Append(index);

                        string key = toolbar.Key;
                        // A null or empty key leaves the name as just the padded index.
                        if (key != null && key.Length > 0)
                        {
                            sb.Append(" - ");
                            sb.Append(key);
                        }

                        propertyArray[i] = new ToolbarPropertyDescriptor(toolbar, sb.ToString());
                        ++i;
                    }

                    properties = new PropertyDescriptorCollection(propertyArray);
                }

                return properties;
            }
        }

        #endregion ToolbarsCollectionConverter Class

        private int initialCapacity = 10;

        private ToolbarsManager m_toolbarsManager;
        /// <summary>
        /// Exposes one toolbar as a grid property whose value is the toolbar object itself.
        /// SetValue and ResetValue do nothing, so the entry can be expanded but not replaced.
        /// </summary>
        private class ToolbarPropertyDescriptor : PropertyDescriptor
        {
            private readonly Toolbar m_toolbar;

            public ToolbarPropertyDescriptor(Toolbar toolbar, string name)
                :
                    base(name, null)
            {
                this.m_toolbar = toolbar;
            }

            public override string Category
            {
                get
                {
                    return typeof(Toolbar).Name;
                }
            }

            public override Type ComponentType
            {
                get
                {
                    return typeof(Toolbar);
                }
            }

            public override bool IsReadOnly
            {
                get
                {
                    return false;
                }
            }

            public override Type PropertyType
            {
                get { return typeof(Toolbar); }
            }

            public override bool CanResetValue(object component)
            {
                return true;
            }

            public override object GetValue(object component)
            {
                return this.m_toolbar;
            }

            public override void ResetValue(object component)
            {
            }

            public override void SetValue(object component, object value)
            {
            }

            public override bool ShouldSerializeValue(object component)
            {
                return true;
            }
        }

        #region ToolbarEnumerator Class

        /// <summary>
        /// Typed wrapper over the base enumerator that casts each item to Toolbar.
        /// </summary>
        public class ToolbarEnumerator : DisposableObjectEnumeratorBase
        {
            public new Toolbar Current
            {
                get
                {
                    return (Toolbar)base.Current;
                }
            }

            public ToolbarEnumerator(ToolbarsCollection toolbars)
                : base((DisposableObjectCollectionBase)toolbars)
            {
            }
        }

        #endregion ToolbarEnumerator

        /// <summary>
        /// Assigning the whole item array is refused with NotSupportedException; items get in only
        /// through the add methods.
        /// </summary>
        public override object[] All
        {
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Together with AllowEmptyKeys, this reports to the keyed base class that keys may neither
        /// repeat nor be empty.
        /// </summary>
        public override bool AllowDuplicateKeys
        {
            get
            {
                return false;
            }
        }

        public override bool AllowEmptyKeys
        {
            get
            {
                return false;
            }
        }

        public Toolbar this[int index]
        {
            get 
            {
                return (Toolbar)this.GetItem(index);
            }
        }

        public Toolbar this[string key]
        {
            get 
            {
                return (Toolbar)this.GetItem(key);
            }
        }

        protected override int InitialCapacity
        {
            get 
            {
                return initialCapacity;
            }
        }

        public override bool IsReadOnly
        {
            get 
            {
                return false;
            }
        }

        public ToolbarsManager ToolbarsManager
        {
            get 
            {
                return m_toolbarsManager;
            }
        }

        internal ToolbarsCollection(ToolbarsManager toolbarsManager)
        {
            this.m_toolbarsManager = toolbarsManager;
        }

        #region IEnumerable<Toolbar> Members

        /// <summary>
        /// Used when the collection is treated as IEnumerable&lt;Toolbar&gt;; a plain foreach over
        /// the collection picks the public GetEnumerator instead. Items are yielded by index
        /// through this[i].
        /// </summary>
        IEnumerator<Toolbar> IEnumerable<Toolbar>.GetEnumerator()
        {
            for (int i = 0; i < this.Count; ++i)
                yield return this[i];
        }

        #endregion

        public int Add(Toolbar toolbar)
        {
            // A null toolbar, or one already bound to a different manager, raises
            // ArgumentException; a toolbar with no manager yet is accepted.
            if (toolbar == null)
                throw new ArgumentException();

            if (toolbar.ToolbarsManager != null && toolbar.ToolbarsManager != this.ToolbarsManager)
                throw new ArgumentException();

            // Returns the index reported by the base add.
            int retValue = this.InternalAdd(toolbar, false);

            return retValue;
        }

        public void AddRange(Toolbar[] toolbars)
        {
            foreach (Toolbar toolbar in toolbars)
            {
                this.Add(toolbar);
            }
        }

        public Toolbar AddToolbar(string key)
        {
            // The key is checked before the Toolbar is built, so a clash throws before anything is
            // created.
            this.ValidateKeyDoesNotExist(key);
            Toolbar toolbar = new Toolbar(key);

            this.InternalAdd(toolbar, false);

            return toolbar;
        }

        public void AddToolbarRange(string[] keys)
        {
            foreach (string key in keys)
            {
                this.AddToolbar(key);
            }
        }

        public void Clear()
        {
            // For each toolbar this empties its tools, undocks it when a manager exists and
            // unsubscribes from it. The list is then emptied and a single Toolbars change is
            // raised for the whole clear.
            foreach (Toolbar toolbar in this)
            {
                toolbar.Tools.Clear();
                if (this.ToolbarsManager != null)
                    this.ToolbarsManager.RemoveToolbarFromDockArea(toolbar);

                toolbar.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
            }

            this.InternalClear();

            this.NotifyPropChange(PropertyIds.Toolbars);
        }

        public ToolbarEnumerator GetEnumerator()
        {
            return new ToolbarEnumerator(this);
        }

        public void Remove(Toolbar toolbar)
        {
            if (toolbar == null)
                throw new ArgumentException();

            this.InternalRemove(toolbar);
        }

        public void RemoveAt(int index)
        {
            // Negative indices, and indices at or beyond Count, raise ArgumentException instead of
            // reaching the indexer.
            if (index >= this.Count || index < 0)
                throw new ArgumentException();

            Toolbar item = this[index];

            if (item != null)
            {
                this.InternalRemove(item);
            }
        }

        public override string ToString()
        {
            // We just return empty string now.
            return string.Empty;
        }

        internal void AddToolbarsToDockAreas()
        {
            // The cast needs All to hand back a Toolbar[]; CreateArray builds arrays of that type.
            Toolbar[] toolbars = (Toolbar[])this.All;

            foreach (Toolbar toolbar in toolbars)
            {
                this.m_toolbarsManager.AddToolbarToDockArea(toolbar);
            }
        }

        internal void Initialize(ToolbarsManager manager)
        {
            // Binds the manager and gives each toolbar this collection.
            this.m_toolbarsManager = manager;

            foreach (Toolbar toolbar in this)
            {
                toolbar.Initialize(this);
                // Removing the handler before adding it means a toolbar already subscribed by
                // InternalAdd, or by an earlier Initialize, does not get a second handler.
                toolbar.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
                toolbar.SubObjectPropChanged += this.SubObjectPropChangeHandler;
            }
        }

        internal int InternalAdd(Toolbar toolbar, bool allowMdiMainMenuReservedKeyName)
        {
            // Subscribes before the base add, so if the base add throws, the catch can take the
            // handler off again and rethrow, leaving the toolbar unsubscribed.
            toolbar.SubObjectPropChanged += this.SubObjectPropChangeHandler;

            int retVal;
            try
            {
                retVal = this.InternalAdd(toolbar);
            }
            catch
            {
                toolbar.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
                throw;
            }

            // Without a manager the toolbar is only stored, not docked.
            if (this.ToolbarsManager != null)
            {
                this.ToolbarsManager.AddToolbarToDockArea(toolbar);
            }

            this.NotifyPropChange(PropertyIds.Toolbars);

            return retVal;
        }

        internal void InternalRemove(Toolbar toolbar)
        {
            if (toolbar == null)
                return;

            ToolbarsManager manager = this.ToolbarsManager;

            // Undocking is skipped while there is no manager.
            if (manager != null)
                manager.RemoveToolbarFromDockArea(toolbar);

            // The toolbar is undocked before it leaves the list and unsubscribed afterwards, and
            // the Toolbars change is raised last.
            base.InternalRemove(toolbar);

            toolbar.SubObjectPropChanged -= this.SubObjectPropChangeHandler;

            this.NotifyPropChange(PropertyIds.Toolbars);
        }

        protected override object[] CreateArray()
        {
            return new Toolbar[this.Count];
        }

        /// <summary>
        /// Unsubscribes from and disposes every toolbar before emptying the list; unlike Clear, no
        /// Toolbars change is raised.
        /// </summary>
        protected override void OnDispose()
        {
            foreach (Toolbar toolbar in this)
            {
                toolbar.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
                toolbar.Dispose();
            }

            this.InternalClear();
        }

        /// <summary>
        /// Raises a toolbar's property change again as a change of the Toolbars property, carrying
        /// the original change along.
        /// </summary>
        protected override void OnSubObjectPropChanged(PropChangeInfo propChange)
        {
            this.NotifyPropChange(PropertyIds.Toolbars, propChange);
        }
    }
}
