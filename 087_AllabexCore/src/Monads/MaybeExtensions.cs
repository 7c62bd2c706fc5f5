using System;

namespace Allabex.Core.Monads
{
    /// <summary>
    /// Reads through a value that may be missing (null).
    /// </summary>
    public static class MaybeExtensions
    {
        /// <summary>
        /// What <paramref name="evaluator"/> reads from <paramref name="source"/>; <paramref name="failureValue"/> when there is no source.
        /// </summary>
        public static TResult Return<TInput, TResult>(this TInput source, Func<TInput, TResult> evaluator, TResult failureValue)
            where TInput : class
        {
            return source == null ? failureValue : evaluator(source);
        }
    }
}
