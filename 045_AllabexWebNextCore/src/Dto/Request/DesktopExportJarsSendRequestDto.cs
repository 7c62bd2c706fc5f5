namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// The jars the page sends to be kept as a file, as their JSON text.
    /// </summary>
    public class DesktopExportJarsSendRequestDto
    {
        public string jars { get; set; }
    }
}
