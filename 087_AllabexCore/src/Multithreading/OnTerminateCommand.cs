namespace Allabex.Core.Multithreading
{
    /// <summary>
    /// Called (on the thread that started the operation) when the user has stopped a background operation.
    /// </summary>
    public delegate void OnTerminateCommand(object sender, TerminateState state);
}
