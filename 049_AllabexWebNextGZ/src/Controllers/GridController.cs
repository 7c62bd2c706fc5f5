using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.WebNext.GZ.Dto.Request;
using Allabex.WebNext.GZ.Models.GridImport;
using Microsoft.AspNetCore.Mvc;

namespace Allabex.WebNext.GZ.Controllers
{
	/// <summary>
	/// Контроллер работы с файлами
	/// </summary>
	public class GridController : BaseController
    {
        /// <summary>
        /// Адаптер таблицы "Установки и значения параметров программного средства защиты информации"
        /// </summary>
        private readonly SettingsAdapter m_settingsAdapter;

        /// <summary>
        /// Адаптер таблицы "Классификаторы"
        /// </summary>
        private readonly DictionaryAdapter m_dictionaryAdapter;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="GridController"/>.
        /// </summary>
        /// <param name="settingsAdapter">Адаптер таблицы "Установки и значений параметров программного средства защиты информации"</param>
        /// <param name="dictionaryAdapter">Адаптер таблицы "Классификаторы"</param>
        /// <param name="deps">Зависимости базового контролера</param>
        public GridController(SettingsAdapter settingsAdapter, DictionaryAdapter dictionaryAdapter,
            BaseControllerDeps deps) : base(deps)
        {
            m_settingsAdapter = settingsAdapter;
            m_dictionaryAdapter = dictionaryAdapter;
        }

        /// <summary>
        /// «Экспорт данных из таблиц в файлы Excel. Передаются файлы XMLX transfer strings»
        /// </summary>
        /// <param name="requestDto">Данные запроса</param>
        /// <param name="cancellationToken">Метод для обработки отмены</param>
        /// <returns>Возвращает объект результата отработки</returns>
        public async Task<object> GridExport([FromBody] GridExportRequestDto requestDto, CancellationToken cancellationToken)
        {
            // The export is always produced in xlsx format; a new manager is created per request,
            // so no state is shared between calls.
            return await new GridImportManager()
                .GridExportAsync(UserSession, requestDto.identifier, m_dictionaryAdapter, m_settingsAdapter, cancellationToken, "xlsx");
        }

        /// <summary>
        /// «Экспорт данных из таблиц в файлы Excel. Передаются файлы XMLX transfer strings»
        /// </summary>
        /// <param name="requestDto">Данные запроса</param>
        /// <param name="cancellationToken">Метод для обработки отмены</param>
        /// <returns>Возвращает объект результата отработки</returns>
        public async Task<object> GridSimpleExport([FromBody] GridSimpleExportRequestDto requestDto,
            CancellationToken cancellationToken)
        {
            // Simple export takes the table and its data straight from the request instead of
            // resolving them by identifier, and receives the controller logger.
            return await new GridImportManager()
                .GridSimpleExportAsync(UserSession, Logger, requestDto.Table, requestDto.Data, cancellationToken);
        }

        /// <summary>
        /// «Импорт данных  в таблицы из файлов Excel. Передаются файлы XMLX transfer strings»
        /// </summary>
        /// <param name="requestDto">Данные запроса</param>
        /// <param name="cancellationToken">Метод для обработки отмены</param>
        /// <returns>Возвращает объект результата отработки</returns>
        public async Task<object> GridImport([FromBody] GridImportRequestDto requestDto,
            CancellationToken cancellationToken)
        {
            // Import needs the file name and uid from the request in addition to the identifier,
            // and uses the same adapters as export.
            return await new GridImportManager()
                .GridImportAsync(UserSession, requestDto.identifier, requestDto.filename, requestDto.uid, m_dictionaryAdapter, m_settingsAdapter, cancellationToken);
        }

        /// <summary>
        /// Возвращает справочник из классификаторов по его псевдониму
        /// </summary>
        /// <param name="requestDto">Данные запроса</param>
        /// <param name="cancellationToken">Метод для обработки отмены</param>
        /// <returns>Возвращает объект результата отработки</returns>
        public async Task<object> DictionaryValues([FromBody] GridDictionaryValuesRequestDto requestDto, CancellationToken cancellationToken)
        {
            // Reference-book values are looked up through a static call, so no manager instance is
            // created here.
            return await GridImportManager.DictionaryValuesAsync(UserSession,
                requestDto.objectCode, requestDto.alias, m_settingsAdapter, cancellationToken);
        }

    }
}
