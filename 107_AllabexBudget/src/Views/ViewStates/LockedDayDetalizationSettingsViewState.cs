using Allabex.Core.Views.ViewStates;

namespace Allabex.Budget.Views.ViewStates
{
    /// <summary>
    /// The current detail setting of closed days (on or off).
    /// </summary>
    public class LockedDayDetalizationSettingsViewState : IViewState
    {
        public bool Enabled { get; set; }
    }
}
