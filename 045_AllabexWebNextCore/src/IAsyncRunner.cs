using System;

/// <summary>
/// Describing a background task processing class
/// </summary>
public interface IAsyncRunner
{
    /// <summary>
    /// T is supplied by the runner, not by the caller, so the action receives an instance that the
    /// implementation resolves.
    /// </summary>
    void Run<T>(Action<T> action);
}
