using System;

namespace Allabex.Core.DomainObjects.Settings
{
    /// <summary>
    /// The saved state of a splitter: its orientation, kept shifted by one (0: nothing saved).
    /// </summary>
    [Serializable]
    public class SplitterSettings
    {
        public int Orientation { get; set; }
    }
}
