namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// How a view shows the long work it waits for: work of unknown length (no progress shown).
    /// </summary>
    public enum BackgroundWorkType
    {
        Indefinity
    }
}
