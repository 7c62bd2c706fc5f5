using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Allabex.Core.Utils;

namespace Allabex.Core.DomainObjects.LocalItems
{
    /// <summary>
    /// The list of items of one kind the user used, the latest first, kept in a file of the
    /// application's data folder named after the list.
    /// </summary>
    public abstract class LocalItems<TItem> where TItem : LocalItem
    {
        private List<TItem> m_items = new List<TItem>();

        public IList<TItem> Items
        {
            get { return m_items; }
        }

        protected virtual string FileName
        {
            get { return Path.Combine(PathHelper.ApplicationDataPath, GetType().Name + ".xml"); }
        }

        /// <summary>
        /// Reads the list from its file (an empty list when there is none); returns this list.
        /// </summary>
        public LocalItems<TItem> Load()
        {
            m_items = new List<TItem>();
            var file = FileName;
            if (File.Exists(file))
            {
                using (var stream = File.OpenRead(file))
                    m_items = (List<TItem>)new XmlSerializer(typeof(List<TItem>)).Deserialize(stream);
            }
            return this;
        }

        public void Save()
        {
            using (var stream = File.Create(FileName))
                new XmlSerializer(typeof(List<TItem>)).Serialize(stream, m_items);
        }

        /// <summary>
        /// Puts the item first; an item with the same key is replaced.
        /// </summary>
        public void AddItem(TItem item)
        {
            m_items.RemoveAll(i => i.Key == item.Key);
            m_items.Insert(0, item);
        }

        public TItem GetItem(string name)
        {
            return m_items.FirstOrDefault(i => i.Name == name);
        }

        public List<string> GetItemsNames()
        {
            return m_items.Select(i => i.Name).Distinct().ToList();
        }

        /// <summary>
        /// Forgets every item and saves the empty list; true once it is saved.
        /// </summary>
        public bool Clear()
        {
            m_items.Clear();
            Save();
            return true;
        }
    }
}
