/*
 * Pairs an awaitable completion source with a replaceable delegate that produces macro sequence
 * results.
 */
using System;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.MacroSystem;
using Allabex.Utilities;

namespace Allabex.SMEV.DomainModels.MacroSystem
{
    /// <summary>
    /// Контекст выполнения макросов [Синхронный]
    /// </summary>
    public class MacroSequenceSyncContext
    {
        public readonly TaskCompletionSource<object> Tcs = new TaskCompletionSource<object>();
        /// <summary>
        /// Public mutable field that stays null until a caller assigns it.
        /// </summary>
        public Func<MacroSequence, Task<object>> GetResultAsync;
    }
}
