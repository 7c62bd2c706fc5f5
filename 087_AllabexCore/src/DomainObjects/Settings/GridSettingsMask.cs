using System;

namespace Allabex.Core.DomainObjects.Settings
{
    /// <summary>
    /// Which settings of a grid are left out (an inverted mask): set flags turn the feature off,
    /// or, for the "Use"/"Allow"/"Show" flags, leave the grid's own behaviour.
    /// </summary>
    [Flags]
    public enum GridSettingsMask
    {
        Unknown = 0,
        None = Unknown,
        NONE = Unknown,
        Nothing = Unknown,
        ColumnWidth = 0x1,
        ColumnHidden = 0x2,
        ColumnChooserEnabled = 0x4,
        DisableRowFiltering = 0x8,
        AllowGroupsMove = 0x10,
        AllowBandMove = 0x20,
        AllowDragColumn = 0x40,
        UseHoverCellAreas = 0x80,
        ShowGroupByBox = 0x100,
        SingleColumnSort = 0x200,
        CommonMask = ColumnWidth | ColumnHidden
    }
}
