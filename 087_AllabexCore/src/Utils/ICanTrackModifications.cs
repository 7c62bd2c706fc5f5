namespace Allabex.Core.Utils
{
    /// <summary>
    /// A control that knows whether the user changed what it shows.
    /// </summary>
    public interface ICanTrackModifications
    {
        bool IsDirty { get; set; }
    }
}
