namespace Allabex.Svod.Views.UI.EOD.SavedForm
{
    /// <summary>
    /// The kind of a row of the protocol of a batch export of saved reports.
    /// </summary>
    public enum BatchExportProtocolMessageType
    {
        BeginEnd,
        Info,
        Success,
        Warning,
        Error,
        Critical,
        NoAccess,
        NoRights
    }
}
