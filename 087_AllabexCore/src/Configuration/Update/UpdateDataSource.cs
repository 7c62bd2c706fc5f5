namespace Allabex.Core.Configuration.Update
{
    /// <summary>
    /// Where the client takes its updates from; the values are those of the updater's own source
    /// kinds (update server 0, file server 2).
    /// </summary>
    public enum UpdateDataSource
    {
        None = -1,

        WebService = 0,

        FileServer = 2
    }
}
