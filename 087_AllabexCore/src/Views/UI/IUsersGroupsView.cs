using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.Views.UI
{
    /// <summary>
    /// The choice of users and groups from the tree of accounts.
    /// </summary>
    public interface IUsersGroupsView : IBaseNestedView
    {
    }
}
