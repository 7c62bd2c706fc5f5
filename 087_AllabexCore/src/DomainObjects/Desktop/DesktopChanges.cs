using System;
using System.Collections.Generic;

namespace Allabex.Core.DomainObjects.Desktop
{
    /// <summary>
    /// A desktop as the page saves it: its own row, the rows of its items and of its widgets, each a row of
    /// values written as SQL literals ('text', numbers, null), and its background picture.
    /// </summary>
    [Serializable]
    public class DesktopChanges
    {
        /// <summary>The desktop's row (eight values: its link first, its name second, its id seventh).</summary>
        public string[] Desktop { get; set; }

        public List<string[]> Items { get; set; } = new List<string[]>();

        public List<string[]> Widgets { get; set; } = new List<string[]>();

        public byte[] Image { get; set; }

        /// <summary>The picture was drawn anew and is to be saved.</summary>
        public bool ImageModified { get; set; }
    }
}
