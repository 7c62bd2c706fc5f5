using System;

namespace Allabex.SMU.Views.UI
{
    /// <summary>What a desktop alert shows, how long it stays, and what to do when its link is clicked or it closes.</summary>
    public class DesktopAlertData
    {
        /// <summary>Caption; the application's name when empty.</summary>
        public string Caption { get; set; }

        /// <summary>Name of the icon image resource; "allabex32" when empty.</summary>
        public string Icon { get; set; }

        /// <summary>The text, shown as a link.</summary>
        public string Text { get; set; }

        /// <summary>The alert closes by itself after <see cref="AutoCloseDelay"/>.</summary>
        public bool AutoClose { get; set; }

        /// <summary>Seconds before the alert closes by itself (0: three minutes).</summary>
        public int AutoCloseDelay { get; set; }

        /// <summary>Called with the data when the link is clicked.</summary>
        public Action<DesktopAlertData> Clicked { get; set; }

        /// <summary>Called with the data when the alert closes.</summary>
        public Action<DesktopAlertData> Closed { get; set; }
    }
}
