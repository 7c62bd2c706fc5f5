using System;
using System.Collections.ObjectModel;
using System.Reflection;

namespace Allabex.WCF.Common.Collections
{
    /// <summary>
    /// Keyed collection whose text keys ignore letter case. Each item names its own key through
    /// a public parameterless GetKey() method returning a string, as LockedFileStream does.
    /// </summary>
    [Serializable]
    public class StringIgnoreCaseKeyedCollection<T> : KeyedCollection<string, T> where T : class
    {
        private static readonly MethodInfo getKeyMethod = typeof(T).GetMethod("GetKey", Type.EmptyTypes);

        public StringIgnoreCaseKeyedCollection()
            : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        protected override string GetKeyForItem(T item)
        {
            return (string)getKeyMethod.Invoke(item, null);
        }
    }
}
