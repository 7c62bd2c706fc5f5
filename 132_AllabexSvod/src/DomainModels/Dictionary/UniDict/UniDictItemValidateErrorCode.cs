using System.ComponentModel;

namespace Allabex.Svod.DomainModels.Dictionary.UniDict
{
    /// <summary>
    /// Why the check of a universal dictionary before its save failed (none: it passed).
    /// </summary>
    public enum UniDictItemValidateErrorCode
    {
        None = 0,

        [Description("В справочнике есть строки с повторяющимися кодами")]
        DoubleCode,

        [Description("В справочнике уже есть строки с такими кодами")]
        CodeExist,

        [Description("В справочнике есть строки с повторяющимися кодами без истории")]
        ExistDoubleRowsWithoutHistory,

        [Description("В справочнике уже есть строки с такими кодами без истории")]
        ExistRowsWithoutHistory,

        [Description("В справочнике уже есть строки с такими кодами")]
        ExistRows,

        [Description("Отменено пользователем")]
        UserCancel
    }
}
