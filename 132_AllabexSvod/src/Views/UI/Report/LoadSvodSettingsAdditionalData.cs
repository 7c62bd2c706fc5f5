using System;

namespace Allabex.Svod.Views.UI.Report
{
    /// <summary>
    /// Data of the view's request to load the consolidation settings (or the tables) of a form.
    /// </summary>
    public class LoadSvodSettingsAdditionalData : EventArgs
    {
        public LoadSvodSettingsAdditionalData()
        {
        }

        public LoadSvodSettingsAdditionalData(int formLink)
        {
            FormLink = formLink;
        }

        /// <summary>The link of the form whose settings are loaded.</summary>
        public int FormLink { get; set; }
    }
}
