namespace Allabex.WebNext.Reports.Services
{
    /// <summary>
    /// Builds the settings of the rich-text editor on a Razor page; the host registers its own.
    /// </summary>
    public interface IRichEditBuilder : IRazorEditorBuilder
    {
    }
}
