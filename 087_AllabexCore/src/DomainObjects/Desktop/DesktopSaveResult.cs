using System;

namespace Allabex.Core.DomainObjects.Desktop
{
    /// <summary>
    /// The outcome of a desktop's save: the saved desktop's link (0 when nothing was saved).
    /// </summary>
    [Serializable]
    public class DesktopSaveResult
    {
        public bool Success { get; set; } = true;

        public int Link { get; set; }
    }
}
