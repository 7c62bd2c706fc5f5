namespace Allabex.Svod.Utils.Enums
{
    /// <summary>
    /// What a change of the status of reports does when not all the files attached to them are signed: it goes on,
    /// it is cancelled, or the user is asked.
    /// </summary>
    public enum ReportsWithNotSignedFilesStatusChangeAction
    {
        Continue,
        CancelOperation,
        AskUser
    }
}
