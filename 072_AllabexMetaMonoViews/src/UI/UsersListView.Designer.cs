using Allabex.Meta.Views;

namespace Allabex.Meta.MonoViews.UI
{
  public class UsersListView : DocumentListView, IUsersListView
  {
    public UsersListView()
      : base()
    {
    }
  }
}
