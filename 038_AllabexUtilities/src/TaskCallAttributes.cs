namespace Allabex.Utilities;

using System;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Класс используемый задачей требующей дополнительных параметров для запуска
/// </summary>
[DebuggerDisplay("TypeName={TypeName}, Assembly={AssemblyName}")]
public class TaskCallAttributes
{
    /// <summary>
    /// Конструктор
    /// </summary>
    public TaskCallAttributes()
    {
        // Starts with an empty dictionary, so callers can add arguments without a null check.
        Arguments = new Dictionary<string, object>();
    }

    /// <summary>
    /// Полное название типа, включая информацию об именном диапазоне
    /// Например Project.Tasks.LunchrRunner
    /// </summary>
    public String TypeName { get; set; }

    /// <summary>
    /// Имя сборки
    /// </summary>
    public String AssemblyName { get; set; }

    /// <summary>
    /// Дополнительные аргументы для запуска
    /// </summary>
    public Dictionary<string, object> Arguments { get; set; }
}
