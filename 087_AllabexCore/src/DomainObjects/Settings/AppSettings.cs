using System;

namespace Allabex.Core.DomainObjects.Settings
{
    /// <summary>
    /// The saved settings of the application itself: the folder last used in a file dialog.
    /// </summary>
    [Serializable]
    public class AppSettings
    {
        public string InitialDirectory { get; set; }
    }
}
