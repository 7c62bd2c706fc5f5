/*
 * Pairs a lazily created settings object with an empty presenter for the BFT dictionary import.
 * The first read of Settings creates a BFTDictImportSettings and keeps it. The presenter only
 * binds IBFTDictImportSettingsView to BFTDictImportSettingsModel through SimplePresenter.
 */
using Allabex.Svod.Views.UI.BFT;
using Allabex.Svod.DomainModels.BFT;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Tasks;
using Allabex.Core.Utils;
using Allabex.Svod.Utils.Settings.BFT;
using Allabex.Core.DomainControllers.Tasks;
using Allabex.Core.Views;

namespace Allabex.Svod.DomainPresenters.Presenters.BFT
{
    /// <summary>
    /// Представляемая задача импорта справочников из БФТ
    /// </summary>
    public class BFTDictImportSettingsPresentable : CustomTaskPresentable<BFTDictImportSettingsPresenter>
    {
        private BFTDictImportSettings m_settings = null;

        public override ICustomTaskSettings Settings
        {
            get
            {
                return (m_settings = m_settings ?? new BFTDictImportSettings()); 
            }
            set
            {
                // A settings object of any other type makes the cast throw InvalidCastException. A
                // null value is accepted, and the next read then creates a fresh default object.
                m_settings = (BFTDictImportSettings)value;
            }
        }
    }

    /// <summary>
    /// Презентер справочников БФТ
    /// </summary>
    public class BFTDictImportSettingsPresenter : SimplePresenter<IBFTDictImportSettingsView, BFTDictImportSettingsModel>
    {
    }
}
