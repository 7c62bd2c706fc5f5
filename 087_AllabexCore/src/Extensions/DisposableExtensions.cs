using System;

namespace Allabex.Core.Extensions
{
    /// <summary>
    /// Use an object once and dispose of it afterwards (when it is disposable), whatever the use gives.
    /// </summary>
    public static class DisposableExtensions
    {
        /// <summary>
        /// The result of the function on the object; the object is disposed after the call.
        /// </summary>
        public static TResult ReturnThanDispose<T, TResult>(this T source, Func<T, TResult> func)
        {
            try
            {
                return func(source);
            }
            finally
            {
                (source as IDisposable)?.Dispose();
            }
        }

        /// <summary>
        /// Runs the action on the object; the object is disposed after the call.
        /// </summary>
        public static void DoThanDispose<T>(this T source, Action<T> action)
        {
            try
            {
                action(source);
            }
            finally
            {
                (source as IDisposable)?.Dispose();
            }
        }
    }
}
