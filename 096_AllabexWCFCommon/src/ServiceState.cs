namespace Allabex.WCF.Common
{
    /// <summary>
    /// Whether a hosted WCF service is open (On) or closed (Off).
    /// </summary>
    public enum ServiceState
    {
        Off,
        On,
        // the names the upload service server (040) uses for the same two states
        Stopped = Off,
        Running = On
    }
}
