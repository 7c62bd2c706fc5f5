namespace Allabex.Core.Multithreading
{
    /// <summary>
    /// How a background operation ended when it was stopped: the user stopped it.
    /// </summary>
    public enum TerminateState
    {
        Terminated
    }
}
