using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.Identifiers;
using Newtonsoft.Json.Linq;
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Core
{
    /// <summary>
    /// Класс, реализующий логику получения пользовательских настроек эмблемы.
    /// </summary>
    public class NavigatorEmblemLoader
    {
        //Название колонки с наименованием корреспондента на ответе по запросу CORR.
        private const string CORR_OUTCOME_NAME_COLUMN = "name";
        //Код настройки эмблемы для запроса к компоненту настроек.
        private const string EMBLEM_CODE = "NASTR_EDS_GROUP";
        //Значение свойства настройки эмблемы для запроса к компоненту настроек.
        private const string EMBLEM_PROPERTY = "FIELD_EDS_EMBLEM";
        //Название ключа общесистемной настройки, включающей функциональность подмены эмблемы.
        private static readonly string m_settingName = "UseEmblem";

        private readonly UserSession m_user;
        private readonly IProxy<SettingsAdapter> m_settingsProxy;
        private readonly ModelProvider<RegistrationModel> m_registrationModelProvider;

        //Конструктор.
        public NavigatorEmblemLoader(
            UserSession user,
            IProxy<SettingsAdapter> settingsProxy,
            ModelProvider<RegistrationModel> registrationModelProvider) =>
            (m_user, m_settingsProxy, m_registrationModelProvider) =
                (user, settingsProxy, registrationModelProvider);

        //Возвращает значение, указывающее, задействует ли клиентская часть Навигатора функциональность подмены эмблемы.
        public static bool IsEnabled() =>
            ConfigurationUtils.Get<bool>(CustomSettings<SystemSettings, PlatformConfigSection>.Config.Settings,
                m_settingName, false);

        /// <summary>
        /// Возвращает показания, необходимые для получения эмблемы.
        /// </summary>
        public async Task<NavigatorEmblemInfoDto> GetEmblemInfoAsync(CancellationToken cancellationToken)
        {
            // Every failure, whether loading the setting, converting it or reading the
            // organisation, ends in the catch below and yields null, so callers only have to
            // handle a null result.
            try
            {
                //Получение настроек пользователя.
                string emblemValue = await UsersSettings.GetCachedSettings(m_user, m_settingsProxy, EMBLEM_CODE,
                    EMBLEM_PROPERTY, 0, true, cancellationToken);
                // A null result from the conversion means the user has no usable emblem setting;
                // we stop here and skip the organisation lookup.
                string emblem = UsersSettings.ConvertObjPropertyXmlToJson(emblemValue);
                if (emblem is null)
                    return null;

                //Получение наименования текущего КО пользователя.
                RegistrationModel model = m_registrationModelProvider.ResolveModel(m_user.DataSource, null, null,
                    default);
                // Only the first row of the first table is read, and the null-conditional chain
                // covers a missing outcome or missing data. An empty Tables or Rows collection
                // still throws, and the catch turns that into null.
                var corrOutcome = await model.GetUserCorrAsync(cancellationToken);
                string orgName = null;
                DataRow row = corrOutcome?.Data?.Tables[0]?.Rows[0];
                if (row != null)
                    orgName = row[CORR_OUTCOME_NAME_COLUMN].ToString();
                // The emblem is shown together with the organisation name, so a missing or empty
                // name returns nothing instead of an emblem without a name.
                if (string.IsNullOrEmpty(orgName))
                    return null;

                return new NavigatorEmblemInfoDto
                {
                    OrgName = orgName,
                    EmblemSettingsPropertyValue = emblem
                };
            }
            catch
            {
                // The exception is swallowed without logging, so callers cannot tell a failure
                // apart from a user who has no emblem.
                return null;
            }
        }
    }
}
