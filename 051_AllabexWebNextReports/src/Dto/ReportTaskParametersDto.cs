using System.Diagnostics;
using Allabex.Reports.Core.Enums;
using Allabex.Utilities.Serialization;

namespace Allabex.WebNext.Reports.Dto
{
    /// <summary>
    /// Every option is null by default. An unset option therefore stays distinguishable from an
    /// explicit false or a chosen format or viewer.
    /// </summary>
    public class ReportTaskParametersDto
    {
        /// <summary>
        /// Шаблон маски имени файла
        /// </summary>
        /// <remarks>
        /// Доступны элементы замены шаблоном:<br/>
        /// <b>%user%</b> - ФИО пользователя<br/>
        /// <b>%documentcode%</b> - код документа<br/>
        /// <b>%documentname%</b> - имя документа<br/>
        /// <b>%now%</b> - текущая дата/время<br/>
        /// </remarks>
        public string FileNameMask { get; set; } = null;

        /// <summary>
        /// The backing fields are hidden from the debugger so that only the properties appear
        /// there. The properties read and write the fields directly, with no checks.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ReportFormatEnum? reportFormat = null;

        /// <summary>
        /// Формат сохранения отчета
        /// </summary>
        public ReportFormatEnum? ReportFormat { get => reportFormat; set => reportFormat = value; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool? isSavePrim = null;

        /// <summary>
        /// Признак необходимости сохранения задачи в таблицу PRIM (Document Exchange Web Service)
        /// </summary>
        public bool? IsSavePrim { get => isSavePrim; set => isSavePrim = value; }

        /// <summary>
        /// Примечание задачи
        /// </summary>
        public string Note { get; set; } = null;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Viewer? viewer = null;

        /// <summary>
        /// Тип просмотра отчета
        /// </summary>
        public Viewer? Viewer { get => viewer; set => viewer = value; }

        /// <summary>
        /// Код задачи, выполняемой после окончания формирования отчета
        /// </summary>
        public string TaskOnReportGenerateComplete { get; set; } = null;

        /// <summary>
        /// Список параметров задачи, код которой указан в параметре
        /// <see cref="TaskOnReportGenerateComplete"/>
        /// </summary>
        public SerializableDictionary<string, string> TaskParamsOnReportGenerateComplete { get; set; } = null;

        /// <summary>
        /// Unlike the other backing fields, this one has no explicit initialiser. Being nullable,
        /// it still starts as null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool? groupToOneFile;

        /// <summary>
        /// Формировать ли zip-архив со всеми сохраненными файлами
        /// </summary>
        public bool? GroupToOneFile { get => groupToOneFile; set => groupToOneFile = value; }
    }
}
