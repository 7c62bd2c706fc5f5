namespace Allabex.SqlAdministrator.Views.Interface
{
    /// <summary>
    /// Устанавливает объект, у которого есть свойства в формате, пригодном для отображения в PropertyGrid.
    /// </summary>
    public interface ILeafProperties
    {
        /// <summary>
        /// Свойства в формате, пригодном для ропертигрида.
        /// </summary>
        object LeafProperties { get; }
    }
}
