using System;
using System.Collections.Generic;

namespace Allabex.Core.DomainObjects.Settings
{
    /// <summary>
    /// Items the settings of objects give by their key, in the order they were read (the settings
    /// of an object by property code, the users by id).
    /// </summary>
    [Serializable]
    public class SettingsItemsOutcome<TKey, TValue>
    {
        public List<KeyValuePair<TKey, TValue>> Items { get; set; } = new List<KeyValuePair<TKey, TValue>>();
    }
}
