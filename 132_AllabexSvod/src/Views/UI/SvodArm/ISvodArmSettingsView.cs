using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.SvodArm
{
    /// <summary>
    /// View of the svod arm settings screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISvodArmSettingsView : IView
    {
    }
}
