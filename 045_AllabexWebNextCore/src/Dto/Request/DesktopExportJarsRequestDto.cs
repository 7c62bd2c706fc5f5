namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// The jars (the desktops' groups) the page exports, as its JSON text.
    /// </summary>
    public class DesktopExportJarsRequestDto
    {
        public string group { get; set; }
    }
}
