using System.Drawing;

namespace Allabex.SqlAdministrator.Views.Interface
{
    /// <summary>
    /// Устанавливает объект, позволяющий определить цвет элемента.
    /// </summary>
    public interface ILeafItemRender
    {
        /// <summary>
        /// Определяет цвет элемента.
        /// </summary>
        /// <param name="obj">Значение строки данных элемента,</param>
        /// <param name="itemColor">Полученное значение цвета элемента.</param>
        /// <returns>True смена цвета необходима, False если информации не достаточно.</returns>
        bool ResolveColor(object obj, out Color itemColor);
    }
}
