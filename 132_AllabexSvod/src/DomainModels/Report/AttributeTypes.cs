namespace Allabex.Svod.DomainModels.Report
{
    /// <summary>
    /// The kinds of the consolidation attributes (type_attribute of dbo.svod_attribute, 031 sql/report_svod_settings.sql)
    /// whose values are picked from a dictionary: a list of values (the value is the dictionary's column) and a reference
    /// list (the dictionary's code, with the picked row's link). 0 (the column's default) is neither.
    /// </summary>
    public enum AttributeTypes
    {
        valList = 1,
        refList = 2
    }
}
