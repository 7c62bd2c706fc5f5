using System;

namespace Allabex.Core
{
    /// <summary>
    /// The saved state of a toolbar button.
    /// </summary>
    [Serializable]
    public class ToolbarSettingsButton2
    {
        public string Key { get; set; }

        public bool Checked { get; set; }

        public bool Visible { get; set; }
    }
}
