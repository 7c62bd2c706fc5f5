/*
 * Turns the framework's untyped configuration element collection into a typed list of a single
 * element type. A subclass supplies only the key for each element. Creating elements, looking up
 * keys, enumerating and every list operation are passed on to the base collection's protected Base
 * methods, with casts between the general and the typed element. Removal works by key, not by
 * object reference.
 */
using System;
using System.Collections.Generic;
using System.Configuration;

namespace Allabex.Smev.Sync.Service.Configuration
{
    public abstract class ConfigurationElementCollection<TConfigurationElement> : ConfigurationElementCollection,
                                                                                  IList<TConfigurationElement>
                                                                                      where
                                                                                          TConfigurationElement :
                                                                                          ConfigurationElement, new()
    {
        /// <summary>
        /// Subclasses return the value that identifies an element. The untyped override below
        /// forwards here, so base lookups and Remove use this key.
        /// </summary>
        protected abstract object GetElementKey(TConfigurationElement element);

        protected override ConfigurationElement CreateNewElement()
        {
            return new TConfigurationElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return GetElementKey((TConfigurationElement) element);
        }


        #region IList<TConfigurationElement> Members

        /// <summary>
        /// Hides the untyped base enumerator so that a foreach over this type yields typed
        /// elements.
        /// </summary>
        public new IEnumerator<TConfigurationElement> GetEnumerator()
        {
            return Cast<TConfigurationElement>(base.GetEnumerator());
        }

        /// <summary>
        /// Wraps the untyped enumerator lazily and casts each item only when it is reached, so an
        /// item of another type throws at that point.
        /// </summary>
        private static IEnumerator<T> Cast<T>(System.Collections.IEnumerator iterator)
        {
            while(iterator.MoveNext())
            {
                yield return (T) iterator.Current;
            }
        }

        public void Add(TConfigurationElement configurationElement)
        {
            // Passing true asks the base to throw when an element with the same key is already
            // present.
            BaseAdd(configurationElement, true);
        }

        public void Clear()
        {
            BaseClear();
        }

        public bool Contains(TConfigurationElement configurationElement)
        {
            return IndexOf(configurationElement) >= 0;
        }

        public void CopyTo(TConfigurationElement[] array, int arrayIndex)
        {
            // Array covariance lets the typed array pass as ConfigurationElement[] without a copy,
            // so the base writes straight into the caller's array.
            ConfigurationElement[] elements = array;
            base.CopyTo(elements, arrayIndex);
        }

        public bool Remove(TConfigurationElement configurationElement)
        {
            // Looks up by key, so any stored element with an equal key is removed, even if it is a
            // different instance.
            object key = GetElementKey(configurationElement);
            // Reports false when no element with that key was present.
            if(BaseGet(key) == null)
            {
                return false;
            }

            BaseRemove(key);
            return true;
        }

        bool ICollection<TConfigurationElement>.IsReadOnly
        {
            // Forwards to the inherited IsReadOnly method, which shares its name with this
            // interface property.
            get { return this.IsReadOnly(); }
        }

        public int IndexOf(TConfigurationElement configurationElement)
        {
            return BaseIndexOf(configurationElement);
        }

        public void Insert(int index, TConfigurationElement configurationElement)
        {
            BaseAdd(index, configurationElement);
        }

        public void RemoveAt(int index)
        {
            BaseRemoveAt(index);
        }

        public TConfigurationElement this[int index]
        {
            get { return (TConfigurationElement) BaseGet(index); }
            set
            {
                // When the index is occupied, the old element is removed first, so the new one
                // takes its slot and the count does not change.
                if(BaseGet(index) != null)
                {
                    BaseRemoveAt(index);
                }

                BaseAdd(index, value);
            }
        }

        #endregion
    }
}
