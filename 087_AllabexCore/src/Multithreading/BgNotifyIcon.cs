namespace Allabex.Core.Multithreading
{
    /// <summary>
    /// Identifiers of the background operations that are told about in the notification area (one
    /// operation of each kind runs at a time per owner).
    /// </summary>
    public enum BgNotifyIcon
    {
        BgOperations = 1,
        Job
    }
}
