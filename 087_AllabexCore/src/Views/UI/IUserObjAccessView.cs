using Allabex.Core.Views.Events;

namespace Allabex.Core.Views.UI
{
    /// <summary>
    /// The users and groups an object's access is set for, with the object's name and the
    /// buttons that open the object's access and its toolbar's access.
    /// </summary>
    public interface IUserObjAccessView : IUsersGroupsView
    {
        event ViewEventHandler<IUserObjAccessView, AccessEventArgs> ObjectAccess;

        event ViewEventHandler<IUserObjAccessView, AccessEventArgs> ToolbarAccess;
    }
}
