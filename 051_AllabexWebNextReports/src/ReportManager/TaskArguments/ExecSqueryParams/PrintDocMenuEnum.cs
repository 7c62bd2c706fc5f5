namespace Allabex.Reports.DomainObjects.ReportManager.TaskArguments.ExecSqueryParams
{
    /// <summary>
    /// Пункт меню печати документа из ячейки отчёта (0..4, в порядке, в котором пункты идут в меню)
    /// </summary>
    public enum PrintDocMenuEnum
    {
        /// <summary> Печать документа </summary>
        PrintDoc = 0,

        /// <summary> Открыть в общем просмотре </summary>
        PrintAndView = 1,

        /// <summary> Связи документов </summary>
        RelateDoc = 2,

        /// <summary> Выгрузка структуры документа </summary>
        ExportXML = 3,

        /// <summary> Открыть документ </summary>
        OpenDoc = 4
    }
}
