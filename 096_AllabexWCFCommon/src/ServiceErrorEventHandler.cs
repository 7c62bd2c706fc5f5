/*
 * Signature of handlers for events through which a service reports an error.
 */
namespace Allabex.WCF.Common
{
    public delegate void ServiceErrorEventHandler(object sender, ServiceErrorEventArgs args);
}
