using System;

namespace Allabex.Svod.Utils.Structures.ReportStruct
{
    /// <summary>
    /// Why a column of a report table is closed for editing (several reasons can stand at once).
    /// </summary>
    [Flags]
    public enum ColumnDescriptionDisableReason
    {
        None = 0,
        /// <summary>The user closed the column for himself.</summary>
        SelfBlocked = 1,
        /// <summary>The permissions of the web services close the column.</summary>
        WebServicesPermissions = 2
    }
}
