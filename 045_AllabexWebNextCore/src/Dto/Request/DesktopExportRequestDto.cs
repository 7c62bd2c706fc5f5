using System.Collections.Generic;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// The desktops to export (their links) and the name of the archive.
    /// </summary>
    public class DesktopExportRequestDto
    {
        public string archiveName { get; set; }

        public List<string> links { get; set; }
    }
}
