namespace Allabex.Core.Localization
{
    /// <summary>
    /// The language (culture) the application shows its texts in.
    /// </summary>
    public interface ILocaleManager
    {
        System.Globalization.CultureInfo Culture { get; }
    }
}
