namespace Allabex.Svod.Utils.Enums
{
    /// <summary>
    /// How the totals of a saved form are calculated: by the formulas on the server, plainly on the
    /// server (Windows) or plainly on the client (Mono).
    /// </summary>
    public enum SavedFormCalculateResultsMethod
    {
        SSZ_FORMULA = 0,
        PLAIN_WINDOWS,
        PLAIN_MONO
    }
}
