/*
 * Signature of handlers for events reporting a client connect or disconnect.
 */
using Allabex.WCF.Services.Configuration;

namespace Allabex.WCF.Common
{
    public delegate void ConnectionEventHandler(object sender, ConnectionEventArgs args);
}
