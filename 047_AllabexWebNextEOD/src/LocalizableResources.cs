/*
 * Russian user-facing texts of the exchange module, each returned as a constant string by an
 * expression-bodied property.
 */
namespace Allabex.WebNext.EOD;

/// <summary>
/// Тексты модуля обмена документами для пользователя.
/// </summary>
public static class LocalizableResources
{
    public static string EODExportController_ExportByServerWithDate_Не_определены_выходные_параметры => "Не определены выходные параметры";

    public static string EODExportTaskModel_SendSignExportFiles_Отсутствуют_файлы_для_подписи => "Отсутствуют файлы для подписи";

    /// <summary>
    /// Tells the user that the transfer runs in the background; the next text says a notification
    /// follows on completion.
    /// </summary>
    public static string EODExportTaskModel_StartExportAsync_Передача_выполняется_на_фоне => "Передача выполняется на фоне";

    public static string EODExportTaskModel_StartExportAsync_По_завершению_отобразится_уведомление => "По завершению отобразится уведомление";
}
