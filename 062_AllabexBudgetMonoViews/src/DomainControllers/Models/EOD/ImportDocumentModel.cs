using Allabex.Core.Views.Objects;

namespace Allabex.Budget.DomainControllers.Models.EOD
{
    /// <summary>
    /// What the import of electronic documents is set to, as the import view shows it: its title, the
    /// folder the files are taken from, whether their list is shown and whether the user picks them,
    /// and the mask of their names.
    /// </summary>
    public class ImportDocumentModel : BaseViewableOutcomeInfo
    {
        public string Title { get; set; }

        public string InputDir { get; set; }

        public bool ShowList { get; set; }

        public bool AllowSelectFiles { get; set; }

        /// <summary>Mask of the files' names (for example "*.xml"); empty for all files.</summary>
        public string FileFilter { get; set; }
    }
}
