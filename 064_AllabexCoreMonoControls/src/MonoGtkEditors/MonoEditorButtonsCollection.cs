/*
 * Keyed collection of editor buttons that wires itself to each member: adding subscribes the
 * collection to the button's SubObjectPropChanged and raises EditorButtonBaseAdded, and every
 * removal path unsubscribes again. Keys are unique; adding an existing key returns the existing
 * position or button rather than a duplicate. Typed indexers and a typed enumerator cast the base
 * storage back to MonoEditorButtonBase.
 */
using System;
using Allabex.Core.MonoControls.Shared;
using System.Collections.Generic;

namespace Allabex.Core.MonoControls.MonoGtkEditors
{
    public class MonoEditorButtonsCollection : KeyedSubObjectsCollectionBase
    {
        /// <summary>
        /// Indicates if the collection is read-only.
        /// </summary>
        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the initial capacity of the collection.
        /// </summary>
        protected override int InitialCapacity
        {
            get
            {
                return 5;
            }
        }

        /// <summary>
        /// Indexer property that returns the editor button at the specified zero-based index.
        /// </summary>
        public MonoEditorButtonBase this[int index]
        {
            get
            {
                return (MonoEditorButtonBase)GetItem(index);
            }
        }

        /// <summary>
        /// Indexer property that returns the editor button with the specified key.
        /// </summary>
        public MonoEditorButtonBase this[string key]
        {
            get
            {
                return (MonoEditorButtonBase)GetItem(key);
            }
        }

        /// <summary>
        /// Occurs when a new editor button is added. 
        /// </summary>
        public event EventHandler<MonoEditorButtonBaseEventArgs> EditorButtonBaseAdded;

        public MonoEditorButtonsCollection()
        {
        }

        /// <summary>
        /// Returns the typed enumerator so foreach yields MonoEditorButtonBase items.
        /// </summary>
        public MonoEditorButtonBaseEnumerator GetEnumerator()
        {
            return new MonoEditorButtonBaseEnumerator(this);
        }

        public int Add(MonoEditorButtonBase monotoolbase)
        {
            int index;
            // A button whose key is already present is not added again; the caller gets IndexOf
            // for the passed button.
            if (Exists(monotoolbase.Key))
            {
                index = IndexOf(monotoolbase);
                return index;
            }
            index = InternalAdd(monotoolbase);
            return index;
        }

        public void AddRange(object[] tools)
        {
            // A null array throws; the foreach casts each element to MonoEditorButtonBase, so any
            // other element type throws InvalidCastException partway through.
            if (tools == null)
                throw new ArgumentNullException();
            else
				foreach (MonoEditorButtonBase temp in tools)
					this.Add(temp);
        }

        public MonoEditorButtonBase Add(string key)
        {
            if (!Exists(key))
            {
                ValidateKeyDoesNotExist(key);

                // Only this overload builds the button itself and raises the Toolbar property
                // change; the button-based Add does not notify.
                MonoEditorButtonBase tool = new MonoEditorButtonBase(key);

                this.InternalAdd(tool);
                this.NotifyPropChange(PropertyIds.Toolbar);
                return tool;
            }
            else
                return this[key];
        }

        internal int InternalAdd(MonoEditorButtonBase tool)
        {
            // Subscribing before the base add lets the collection relay the button's property
            // changes; the added event fires last, once the button is in place.
            tool.SubObjectPropChanged += new MonoPropChangeEventHandler(this.SubObjectPropChangeHandler);
            int i = base.InternalAdd(tool);

            if (this.EditorButtonBaseAdded != null)
                this.EditorButtonBaseAdded(this, new MonoEditorButtonBaseEventArgs(tool));

            return i;
        }

        public void Remove(int index)
        {
            // The index and key forms both resolve the button through the indexers, then share the
            // unhooking path below.
            this.Remove(this[index]);
        }

        public void Remove(string key)
        {
            this.Remove(this[key]);
        }

        public void Remove(MonoEditorButtonBase value)
        {
            if(value == null)
				throw new ArgumentException("LE_ArgumentException_118");

			value.SubObjectPropChanged -= new MonoPropChangeEventHandler(this.SubObjectPropChangeHandler);
			this.InternalRemove(value);
			this.NotifyPropChange(PropertyIds.Remove);
        }

        public void RemoveAt(int index)
        {
            if (index > this.Count || index < 0)
				throw new ArgumentException("LE_ArgumentException_116");

			// The button is fetched before removal so it can still be unhooked afterwards.
			MonoEditorButtonBase tool = this[index];
			this.InternalRemoveAt(index);
        
			// Unhook from the events.
			//
			if (tool != null)
			{
				tool.SubObjectPropChanged -= new MonoPropChangeEventHandler(this.SubObjectPropChangeHandler);

				this.NotifyPropChange(PropertyIds.Remove);
			}
        }

        internal void Clear()
        {
            // Unhooks every button before the list is emptied; unlike the remove methods, no
            // property change is raised.
            foreach (MonoEditorButtonBase tool in this.List)
			{
				tool.SubObjectPropChanged -= new MonoPropChangeEventHandler(this.SubObjectPropChangeHandler);
			}

            this.InternalClear();
        }
    }
}
