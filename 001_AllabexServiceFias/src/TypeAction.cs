/*
 * Names the stages and outcomes of a database update, each paired through DescriptionAttribute
 * with Russian display text. They cover service access, the up-to-date and updated states, begin
 * and end pairs for downloading, unpacking, server loading and adding constraints, and an error.
 */
using System.ComponentModel;

namespace Allabex.ServiceFias
{
    public enum TypeAction
    {
        [Description("Получение информации из сервиса ФИАС")] AccessToFias,
        [Description("База данных находится в актуальном состоянии")] ActualStatus,
        /// <summary>
        /// Its text ends in a space so that an appended version stays separated.
        /// </summary>
        [Description("База данных обновлена до версии ")] StatusVersion,
        [Description("Начало скачивания архива")] BeginDownloadArchive,
        [Description("Конец скачивания архива")] EndDownloadArchive,
        [Description("Начало распаковки архива")] BeginUnpackArchive,
        [Description("Конец распаковки архива")] EndUnpackArchive,
        [Description("Начало загрузки файлов на сервер")] BeginLoadToServer,
        [Description("Конец загрузки файлов на сервер")] EndLoadToServer,
        [Description("Начало добавления ограничений")] BeginAddConstraints,
        [Description("Конец добавления ограничений")] EndAddConstraints,
        [Description("Ошибка при обновлении")] Error

    }
}
