using System.Data;

namespace Allabex.Core.DomainObjects.Desktop
{
    /// <summary>
    /// A sync of a desktop with its copy in the data base: the desktop, and the conflicts (a row each for
    /// the desktop and for each shortcut changed on both sides, the local and the base values side by
    /// side) the user settles.
    /// </summary>
    public class DesktopTreeSync
    {
        public DesktopTreeOutcome DesktopTreeOutcome { get; set; }

        public DataTable Conflict { get; set; }

        /// <summary>The background was changed on one of the sides.</summary>
        public bool BackgroundChange { get; set; }
    }
}
