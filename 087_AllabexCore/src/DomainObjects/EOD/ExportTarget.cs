namespace Allabex.Core.DomainObjects.EOD
{
    /// <summary>
    /// Where exported files go: to the user (downloaded from the web server) or to the exchange
    /// folder of the server.
    /// </summary>
    public enum ExportTarget
    {
        Client = 0,
        Server
    }
}
