namespace Allabex.Svod.Utils.Structures.ReportStruct
{
    /// <summary>
    /// Where the values of a column of a table of a report form are picked from.
    /// </summary>
    public enum ColumnDictionType
    {
        /// <summary>From no dictionary.</summary>
        None = 0,

        /// <summary>From a universal dictionary (by its link).</summary>
        UniDict = 1,

        /// <summary>From a system dictionary (by its code).</summary>
        SystemDiction = 2
    }
}
