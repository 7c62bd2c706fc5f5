using Allabex.Core.DomainObjects.Nodes;

namespace Allabex.Core.DomainModels
{
    /// <summary>
    /// The outcome of the users-and-groups choice: the tree of accounts and the caption it is shown under.
    /// </summary>
    public interface IUsersGroupsModel
    {
        /// <summary>Caption of the choice; empty for the default one.</summary>
        string Title { get; }

        /// <summary>The users and groups, each under its group.</summary>
        NavigationTreeOutcome TreeOutcome { get; }
    }
}
