namespace Allabex.Svod.Utils.Enums
{
    /// <summary>
    /// What an output of a saved form is built for: the svod (the totals).
    /// </summary>
    public enum SavedFormOutputType
    {
        Svod
    }
}
