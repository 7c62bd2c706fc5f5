namespace Allabex.Core.WebNext.Models;

/// <summary>
/// Runs work on a service of T made for it, outliving the request that started it.
/// </summary>
public interface IAsyncRunner<T>
{
    /// <summary>
    /// Makes a T and runs the work on it: the work runs in the caller up to its first wait and goes
    /// on in the background; the task ends with it.
    /// </summary>
    Task RunAsync(Func<T, Task> work);
}
