/*
 * Sends a named method call, with an optional argument, to one client id.
 */
using System.Threading.Tasks;

namespace Allabex.WebNext.Core.Services.Authentication;

public interface IBackchannelNotifier
{
    Task NotifyAsync(string clientId, string method, object arg = null);
}
