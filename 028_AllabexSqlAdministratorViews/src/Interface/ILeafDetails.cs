using System.Collections.Generic;
using System.Data;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Nodes;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.Views.SettingsViews;

namespace Allabex.SqlAdministrator.Views.Interface
{
    /// <summary>
    /// Хранит и обрабатывает свойства листа.
    /// </summary>
    public interface ILeafDetails
    {
        /// <summary>
        /// Содержит ли представление ва используемых элементов в контекстное меню.
        /// </summary>
        bool HasContextMenu { get; } 
        /// <summary>
        /// Содержит ли представление ва используемых элементов на панель инструментов.
        /// </summary>
        bool HasToolbar { get; } 
        /// <summary>
        /// Дерево объектов панели инструментов.
        /// </summary>
        ITreeStruct<ILeaf> ToolbarData { get; } 
        /// <summary>
        /// Данные для отображения. 
        /// </summary>
        DataTable Data { get; } 
        
        /// <summary>
        /// Определяет тип элемента.
        /// </summary>
        /// <param name="row">Значение строки данных.</param>
        SqlAdminNodeType ResolveItemType(DataRow row); 
        /// <summary>
        /// Возвращает и устанавливает информацию о колонках отображаемых данных.
        /// </summary>
        Dictionary<string,ColumnView> Columns { get; set; } 
    }
}
