using System;

namespace Allabex.Core.DomainObjects.Settings
{
    /// <summary>
    /// A band (level) of a grid and the settings of its columns.
    /// </summary>
    [Serializable]
    public class GridSettingsBand
    {
        public GridSettingsBandColumn[] Column { get; set; }
    }
}
