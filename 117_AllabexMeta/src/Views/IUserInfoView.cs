using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Meta.Views
{
    /// <summary>
    /// The card of a user.
    /// </summary>
    public interface IUserInfoView : IBaseView
    {
    }
}
