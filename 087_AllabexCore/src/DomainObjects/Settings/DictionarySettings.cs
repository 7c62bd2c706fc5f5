using System;

namespace Allabex.Core.DomainObjects.Settings
{
    /// <summary>
    /// The saved state of a dictionary's grid: the key value (in the close code column) of the
    /// row that was active.
    /// </summary>
    [Serializable]
    public class DictionarySettings
    {
        public string CloseCodeValue { get; set; }
    }
}
