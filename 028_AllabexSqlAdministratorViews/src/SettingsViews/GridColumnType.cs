namespace Allabex.SqlAdministrator.Views.SettingsViews
{
    /// <summary>
    /// Тип колонки отображаемых данных.
    /// </summary>
    public enum GridColumnType
    {
        /// <summary>
        /// Текст.
        /// </summary>
        Text,
        /// <summary>
        /// Галочка.
        /// </summary>
        Checkbox
    }
}
