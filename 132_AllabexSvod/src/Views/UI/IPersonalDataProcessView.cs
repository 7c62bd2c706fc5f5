using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI
{
    /// <summary>
    /// The screen of personal-data processing; it has only what every Svod screen has.
    /// </summary>
    public interface IPersonalDataProcessView : IBaseSvodView
    {
    }
}
