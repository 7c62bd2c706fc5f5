namespace Allabex.SqlAdministrator.WinViews.Forms
{
    using Allabex.Core.Configuration;
    using Allabex.Core.WinViews.Controls;
    using Allabex.Core.WinViews.UI;


    /// <summary>
    /// Класс панели настройки подключения к БД
    /// </summary>
    public class SqlAdministratorLoginSettingsControl : LoginSettingsControl
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса
        /// <see cref="SqlAdministratorLoginSettingsControl"/>
        /// </summary>
        public SqlAdministratorLoginSettingsControl(LoginView loginView, PlatformConfigSection platformConfigSection)
            : base(loginView, platformConfigSection)
        {
        }
    }
}
