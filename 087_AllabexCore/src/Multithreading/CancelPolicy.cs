namespace Allabex.Core.Multithreading
{
    /// <summary>
    /// Whether and how the user may cancel a background operation while it runs.
    /// </summary>
    public enum CancelPolicy
    {
        Default = 0,
        None,
        Deny,
        Prohibited,
        Disabled,
        NoCancel,
        Break,
        Continue,
        NeedCommitInit,
        Silent,
        Waiting
    }
}
