using Allabex.Core.Collections;
using Allabex.Core.DomainObjects.EOD;
using Allabex.Core.DomainObjects.OutcomeIdentifiers.EOD;
using Allabex.Core.DomainObjects.Report;
using System.Collections.Generic;

namespace Allabex.WebNext.EOD.Controllers.Dto
{
    /// <summary>
	/// DTO для запроса выгрузки ЭТ.
    /// </summary>
    public class ExportRequestDto
    {
        /// <summary>
		/// Идентификатор ЭТ для выгрузки.
        /// </summary>
        public List<ExportDocumentObject> exportDocumentObjects { get; set; }

        /// <summary>
		/// Идентификатор задачи, в рамках которой выгружаются ЭТ.
        /// </summary>
        public string taskId { get; set; }

        /// <summary>
        /// Идентификатор ОД.
        /// </summary>
        public string eodId { get; set; }

        /// <summary>
        /// Признак выгрузки ОД ЭТ.
        /// </summary>
        public bool exportEds { get; set; }
        
        /// <summary>
        /// Точка входа вызова.
        /// </summary>
        public EodEntryPoint entryPointId { get; set; }

        /// <summary>
        /// Назначение выгрузки.
        /// </summary>
        public ExportTarget target { get; set; }

        /// <summary>
		/// Список параметров маршрута выгрузки.
        /// </summary>
        public SerializableStringDictionary parameters { get; set; }

        /// <summary>
		/// Объект отчета, в рамках которого происходит выгрузка.
        /// </summary>
        public ReportObjectUser reportObjectUser { get; set; }
    }
}
