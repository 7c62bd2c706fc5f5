/*
 * Pairs an empty settings presenter, which relies wholly on SimplePresenter behaviour, with a
 * custom task presentable whose Settings property holds the protocol-sending parameters.
 */
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainControllers.Tasks;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.Utils.Settings.EOD;
using Allabex.Svod.Views.UI.EOD;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD
{
    public class SendProtocolSettingsPresenter: SimplePresenter<ISendProtocolSettingsView,SendProtocolSettingsModel>
    {
    }

    /// <summary>   Презентер персонального задания пользователя выгрузка на сайт </summary>
    public class SendPrococolPresentable : CustomTaskPresentable<SendProtocolSettingsPresenter>
    {
        #region Поля и Свойства

        /// <summary>   Модель параметров запуска </summary>
        private SendProtocolSettings m_settings;
        
        /// <summary>
        /// The getter creates a default SendProtocolSettings on first read and keeps it. The setter
        /// casts with as, so assigning any other settings type stores null, and the next read
        /// yields a fresh default.
        /// </summary>
        public override Core.Tasks.ICustomTaskSettings Settings
        {
            //получаем конкретную модель параметров 
            get { return m_settings = m_settings ?? new SendProtocolSettings(); }
            set { m_settings = value as SendProtocolSettings; }
        }
        #endregion

    }
}
