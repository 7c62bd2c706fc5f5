namespace Allabex.Core.Multithreading
{
    /// <summary>
    /// A command run in the background: fills <paramref name="result"/> and returns false when it
    /// stopped short (cancelled).
    /// </summary>
    public delegate bool BackgroundCommand(IBackgroundHandler bghandler, out object result, params object[] arguments);
}
