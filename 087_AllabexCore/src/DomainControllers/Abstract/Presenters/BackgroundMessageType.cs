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
        Error,

        /// <summary>Before the operation starts (the text shown while the presenter loads).</summary>
        Before,

        /// <summary>The model's data are loading.</summary>
        Load
    }
}
