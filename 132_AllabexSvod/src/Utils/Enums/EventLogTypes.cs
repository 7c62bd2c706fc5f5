namespace Allabex.Svod.Utils.Enums
{
    /// <summary>
    /// The kinds of the entries the application writes to the data base's event log.
    /// </summary>
    public enum EventLogTypes
    {
        SavedFormStatusChanged
    }
}
