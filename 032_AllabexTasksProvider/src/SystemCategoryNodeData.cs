namespace Allabex.TasksProvider;

using System;
using System.Collections.Generic;
using Allabex.TasksProvider.Interfaces;

/// <summary>
/// Класс, хранящий состояние категории, которая была получена путем анализа класса-задачи
/// </summary>
[Serializable]
public class SystemCategoryNodeData : CategoryNodeData
{
  /// <summary>
  /// Конструктор по умолчанию
  /// </summary>
  public SystemCategoryNodeData()
  {
  }
  /// <summary>
  /// Конструктор класса SystemCategoryNodeData
  /// </summary>
  /// <param name="name">Отображаемое имя элемента</param>
  public SystemCategoryNodeData(string name) :
    base(name, new List<ITrigger>(), false, new List<ITrigger>())
  {
  }
}
