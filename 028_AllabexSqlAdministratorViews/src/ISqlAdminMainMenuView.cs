using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Views;
using Allabex.Core.Views.UI;

namespace Allabex.SqlAdministrator.Views
{
    /// <summary>
    /// Устанавливает основное меню АБД.
    /// </summary>
    public interface ISqlAdminMainMenuView
    {
        /// <summary>
        /// Подменяет пункты контекстного меню основного меню в зависимости от сервера и базы данных, активных на панели навигации.
        /// </summary>
        /// <param name="item">Результат обработки настроек.</param>
        /// <param name="filter">Фильтр пунктов контекстного меню.</param>
        void ReplaceNodeMenuItem(ILeaf item, FilterMenu<ILeaf> filter);

        /// <summary>
        /// Спрятать в меню пункт выбранного объекта.
        /// </summary>
        void HideNodeMenuItem();

        /// <summary>
        /// Отобразить в меню пункт выбранного объекта.
        /// </summary>
        void ShowNodeMenuItem();
    }
}
