/*
 * Declares the handler signature for push progress changed events.
 */
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Caching.Memory;
using System.Collections.Concurrent;

namespace Allabex.WebNext.Core
{
    public delegate void PushProgressChangedEventHandler(object sender, PushProgressChangedEventArgs e);
}
