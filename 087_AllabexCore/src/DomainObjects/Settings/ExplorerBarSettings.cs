using System;

namespace Allabex.Core.DomainObjects.Settings
{
    /// <summary>
    /// The saved state of the explorer bar: its active group.
    /// </summary>
    [Serializable]
    public class ExplorerBarSettings
    {
        public string ActiveGroup { get; set; }
    }
}
