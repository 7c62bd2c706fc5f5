using System;
using System.Runtime.CompilerServices;

namespace Allabex.Core.Multithreading
{
    /// <summary>
    /// The token of a background operation a presenter hands to the commands it starts on the server, so that they
    /// can be told apart (and cancelled) by it: one new token per handler, the same for the handler's lifetime.
    /// </summary>
    public static class BackgroundHandlerCancelTokens
    {
        private static readonly ConditionalWeakTable<IBackgroundHandler, object> s_tokens = new ConditionalWeakTable<IBackgroundHandler, object>();

        extension(IBackgroundHandler handler)
        {
            public Guid CancelToken => (Guid)s_tokens.GetValue(handler, h => Guid.NewGuid());
        }
    }
}
