/*
 * Russian error texts of the file archive module, one constant string per property, for failures
 * while preparing cards.
 */
namespace Allabex.WebNext.FileArchive
{
    /// <summary>
    /// Тексты модуля архива файлов для пользователя.
    /// </summary>
    public static class LocalizableResources
    {
        /// <summary>
        /// Three texts by card source (documents, reports, internal viewer) and one for batch
        /// preparation follow.
        /// </summary>
        public static string VoucherController_Ошибка_при_подготовке_карточек_из_документов => "Ошибка при подготовке карточек из документов";

        public static string VoucherController_Ошибка_при_подготовке_карточек_из_отчетов => "Ошибка при подготовке карточек из отчетов";

        public static string VoucherController_Ошибка_при_подготовке_карточек_из_внутреннего_просмоторщика => "Ошибка при подготовке карточек из внутреннего просмотрщика";

        public static string VoucherController_Ошибка_при_пакетной_подготовке_карточек => "Ошибка при пакетной подготовке карточек";
    }
}
