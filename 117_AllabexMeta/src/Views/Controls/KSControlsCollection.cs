using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Allabex.Meta.Views.Controls
{
    /// <summary>
    /// The controls of a document form in the order they were added, keyed by their object code.
    /// </summary>
    public class KSControlsCollection : OrderedDictionary, IEnumerable<IKSControl>
    {
        /// <summary>
        /// The control with the object code; null when there is none.
        /// </summary>
        public IKSControl this[string objectCode]
        {
            get { return objectCode != null && Contains(objectCode) ? (IKSControl)base[objectCode] : null; }
        }

        public void Add(IKSControl control)
        {
            Add(KeyOf(control), control);
        }

        private static string KeyOf(IKSControl control)
        {
            return control.Schema != null && control.Schema.ObjectCode != null ? control.Schema.ObjectCode : control.Name;
        }

        public new IEnumerator<IKSControl> GetEnumerator()
        {
            return Values.Cast<IKSControl>().GetEnumerator();
        }

        IEnumerator<IKSControl> IEnumerable<IKSControl>.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
