using System;

namespace Allabex.Core.DomainObjects.Settings
{
    /// <summary>
    /// The saved state of a grid: grouping and its columns.
    /// </summary>
    [Serializable]
    public class GridSettings
    {
        /// <summary>
        /// A setting that may be left at the grid's default.
        /// </summary>
        public enum DefaultableBoolean
        {
            Default,
            True,
            False
        }

        public DefaultableBoolean EnabledGroup { get; set; }

        public GridSettingsBandColumn[] Columns { get; set; }

        /// <summary>
        /// The bands of the grid, each with its columns (null: one band of <see cref="Columns"/>).
        /// </summary>
        public GridSettingsBand[] Band { get; set; }
    }
}
