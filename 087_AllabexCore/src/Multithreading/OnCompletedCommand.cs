namespace Allabex.Core.Multithreading
{
    /// <summary>
    /// Called (on the thread that started the operation) when a background operation has ended
    /// without an error.
    /// </summary>
    public delegate void OnCompletedCommand(object sender, CompleteState state);
}
