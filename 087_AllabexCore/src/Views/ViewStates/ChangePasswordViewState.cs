namespace Allabex.Core.Views.ViewStates
{
    /// <summary>
    /// State of the password change views.
    /// </summary>
    public class ChangePasswordViewState : IViewState
    {
    }
}
