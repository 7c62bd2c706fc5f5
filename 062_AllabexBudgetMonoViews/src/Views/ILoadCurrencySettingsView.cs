using Allabex.Core.Collections;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// Settings of the currency-rate loading task (TaskSettingsViewState with LoadCurrencySettings).
    /// </summary>
    public interface ILoadCurrencySettingsView : IBaseView
    {
        /// <summary>Takes the currencies chosen (link - name).</summary>
        void SetCurrency(SerializableDictionary<int, string> currency);
    }
}
