using System;
using System.Collections.Generic;

namespace Allabex.Core.DomainObjects.Desktop
{
    /// <summary>
    /// A desktop as it is exported, imported and opened: its link and name, its row, items and widgets (their
    /// values) and its background picture.
    /// </summary>
    [Serializable]
    public class DesktopExportOutcome
    {
        public int Link { get; set; }

        public string Name { get; set; }

        public bool System { get; set; }

        public string[] Desktop { get; set; }

        public List<string[]> Items { get; set; } = new List<string[]>();

        public List<string[]> Widgets { get; set; } = new List<string[]>();

        public byte[] Image { get; set; }
    }

    /// <summary>
    /// The desktops of an export.
    /// </summary>
    [Serializable]
    public class DesktopExportResult
    {
        public List<DesktopExportOutcome> Outcomes { get; set; } = new List<DesktopExportOutcome>();
    }
}
