using System.Collections.Generic;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.WebNext.Core.BPMN;

/// <summary>
/// Экспорт/импорт моделей
/// </summary>
public class BPMNExportTaskModelIdentifier
{
    /// <summary>
    /// Код объекта, к которому привязана модель
    /// </summary>
    public string ObjCode { get; set; }
    
    /// <summary>
    /// Связь объектов в объекте (массив из двух элементов)
    /// </summary>
    public List<string[]> Links { get; set; }
    
    /// <summary>
    /// Тип выгрузки/загрузки
    /// </summary>
    public BPMNExport Type { get; set; }
    
    /// <summary>
    /// В одном файле выгружаем несколько маршрутов
    /// </summary>
    public bool IsSingleFileExport { get; set; }
    
}
