namespace Allabex.Core.Multithreading
{
    /// <summary>
    /// How a background operation ended.
    /// </summary>
    public enum CompleteState
    {
        None = 0,
        Success,
        Canceled,
        Failed,
        /// <summary>The operation has ended (the same as <see cref="Success"/>).</summary>
        Complete = Success
    }
}
