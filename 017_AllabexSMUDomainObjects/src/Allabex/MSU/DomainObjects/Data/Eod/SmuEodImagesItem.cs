/*
 * Serializable pair of a name and a value, each of any type.
 */
using System;

namespace Allabex.MSU.DomainObjects.Data.Eod
{
    [Serializable]
    public struct SmuEodImagesItem<TName, TValue>
    {
        public SmuEodImagesItem(TName name, TValue value)
            : this()
        {
            Name = name;
            Value = value;
        }
        public TName Name { get; set; }
        public TValue Value { get; set; }
    }
}
