/*
 * The kind of change a ConnectionEventArgs reports about a client.
 */
namespace Allabex.WCF.Services.Configuration
{
    public enum ConnectionAction
    {
        Connect,
        Disconnect
    }
}
