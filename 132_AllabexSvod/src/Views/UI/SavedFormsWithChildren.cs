namespace Allabex.Svod.Views.UI
{
    /// <summary>
    /// Which child reports an export of saved reports takes along.
    /// </summary>
    public enum SavedFormsWithChildren
    {
        /// <summary>The child reports but those of form QF101.</summary>
        NoQF101,

        /// <summary>No child reports.</summary>
        Never
    }
}
