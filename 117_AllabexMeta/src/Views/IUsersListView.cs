namespace Allabex.Meta.Views
{
    /// <summary>
    /// The list of the users.
    /// </summary>
    public interface IUsersListView : IDocumentListView
    {
    }
}
