namespace Allabex.Svod.Utils.Presenters
{
    /// <summary>
    /// Which part of the sidewall (the row heads) of a report table is loaded and shown.
    /// </summary>
    public enum SidewallVisibleType
    {
        /// <summary>The whole sidewall.</summary>
        All = 0,
        /// <summary>Only the rows of the attributes.</summary>
        Attributes
    }
}
