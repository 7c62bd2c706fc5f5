using Allabex.Core.Collections;
using System.Collections.Generic;

namespace Allabex.WebNext.EOD.Controllers.Dto
{
    /// <summary>
    /// DTO для запроса создания и запуска импорта (выгрузки сообщений СЭП(!) в файлы).
    /// </summary>  
    public class StartImportRequestDto
    {
        /// <summary>
        /// Текст SWIFT или XML, текст ключ 
        /// </summary>
        public string link { get; set; }

        /// <summary>
        /// Код объекта
        /// </summary>
        public string objCode { get; set; }

        /// <summary>
        /// Код протокола импорта
        /// <para>
        ///   import_SWIFT_Sep - Импорт структурированных SWIFT-сообщений из СЭП в файлы
        /// </para>
        /// <para>
        /// import_XML_Sep - Импорт XML из СЭП из файлов
        /// </para>
        /// <para>
        /// import_CODES_Sep - Импорт сообщений из СЭП из файлов по ключам сообщений 
        /// </para>
        /// </summary>
        public string importProtocolCode { get; set; }
        
        /// <summary>
        /// Список полных путей до файлов с СЭП
        /// </summary>
        public List<string> files { get; set; }

        /// <summary>
        /// ID счетного объекта для которого запрошен импорт СЭП
        /// </summary>
        public string EodID { get; set; }

        /// <summary>
        /// Идентификатор задачи, в рамках которой выгружаются сообщения СЭП
        /// </summary>
        public string taskId { get; set; }

        /// <summary>
		/// Признак необходимости выгрузки сообщений СЭП в файлы на сервере.
        /// </summary>
        public bool importOnServer { get; set; }

        /// <summary>
        /// Доп. параметры из правильника
        /// </summary>
        public SerializableStringDictionary objectParameters { get; set; }
    }
}
