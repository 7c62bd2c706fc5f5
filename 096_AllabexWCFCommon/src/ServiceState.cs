namespace Allabex.WCF.Common
{
    /// <summary>
    /// Whether a hosted WCF service is open (On) or closed (Off).
    /// </summary>
    public enum ServiceState
    {
        Off,
        On
    }
}
