namespace Allabex.Core.DomainControllers.Abstract.Presenters
{
    /// <summary>
    /// Which message of a background operation of a presenter is asked for.
    /// </summary>
    public enum BackgroundMessageType
    {
        OpenProgress,
        OpenedProgress,
        BuildProgress,
        ReloadProgress,
        Saving,
        Error
    }
}
