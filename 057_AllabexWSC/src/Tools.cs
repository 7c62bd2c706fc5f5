/*
 * Provides two small extension helpers: a membership test against a parameter list, and
 * best-effort disposal of a sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Allabex.WSC;

public static class Tools
{
    public static bool In<T>(this T val, params T[] values) where T : struct
    {
        return values.Contains(val);
    }

    /// <summary>
    /// Skips null entries and swallows each Dispose exception, so one failure does not stop the
    /// rest; ProcessHelper uses this to release the Process objects it does not return.
    /// </summary>
    public static void Dispose(this IEnumerable<IDisposable> collection)
    {
        foreach (var disposable in collection)
        {
            if (disposable == null)
                continue;

            try
            {
                disposable.Dispose();
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
