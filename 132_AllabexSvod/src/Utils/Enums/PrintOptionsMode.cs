namespace Allabex.Svod.Utils.Enums
{
    /// <summary>
    /// What the print options screen is opened for: the print of saved forms (in detail, in a batch, for
    /// the export), the print of a group of rows or columns of a table, of the totals, of the calendar,
    /// the import of saved forms or of their attributes, the GIS ZPP export.
    /// </summary>
    public enum PrintOptionsMode
    {
        Print = 0,
        Detail,
        Batch,
        Export,
        NoFriendly,
        ReportTableGroup,
        PrintColumnGroup,
        ShowTotal,
        FAKETOTAL,
        CalendarView,
        ImportSavedForm,
        SavedFormAttributesImport,
        GisZpp
    }
}
