namespace Allabex.Reports.DomainObjects
{
    /// <summary>
    /// How a document is opened in the browser editor: by whom and from where.
    /// </summary>
    public enum ReportEditMode
    {
        None,
        Developer,
        DocumentMode,
        FromExternal,
        LocalFile,
        OD,
        Pril,
        PrilMode
    }
}
