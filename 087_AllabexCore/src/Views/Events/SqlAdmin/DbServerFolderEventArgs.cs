using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects.SqlAdmin.Enumerators;

namespace Allabex.Core.Views.Events.SqlAdmin
{
    /// <summary>
    /// A view asks for the list of the database server's folders: where it starts and what is
    /// chosen in it.
    /// </summary>
    public class DbServerFolderEventArgs : ViewEventArgs
    {
        public DbServerFolderEventArgs(IOutcomeInfo outcomeInfo)
            : base(outcomeInfo)
        {
        }

        public DbServerFolderTypeMode RootFolderMode { get; set; }

        public DbServerFolderViewMode FolderViewMode { get; set; }
    }
}
