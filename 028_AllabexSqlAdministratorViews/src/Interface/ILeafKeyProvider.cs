namespace Allabex.SqlAdministrator.Views.Interface
{
    /// <summary>
    /// Устанавливает объект, способный проверить статус лицензионного ключа.
    /// </summary>
    public interface ILeafKeyProvider
    {
        /// <summary>
        /// Определяет, возможность работы с элементом для системы настроек.
        /// </summary>
        /// <param name="key">Тип ключа элемента в Tasks и Audit настройках.</param>
        /// <returns>True - доступно, False - запрещено.</returns>
        bool KeyAllowsEnable(string key); 
    }
}
