namespace Allabex.TasksProvider;

using System;
using System.Collections.Generic;
using Allabex.TasksProvider.Interfaces;

/// <summary>
/// Класс, хранящий состояние зачаточного элемента дерева задач 
/// </summary>
[Serializable()]
public class CategoryNodeData : NodeData
{
  /// <summary>
  /// Stored only on category nodes; task nodes have no such flag. The constructor assigns it, and
  /// the XML constructor leaves it false.
  /// </summary>
  private bool m_allowTriggerInheritance;
  /// <summary>
  /// Разрешить дочерним узлам наследовать триггеры 
  /// </summary>
  public bool AllowTriggerInheritance
  {
    get { return m_allowTriggerInheritance; }
    set { m_allowTriggerInheritance = value; }
  }


  /// <summary>
  /// XML конструктор
  /// </summary>
  protected CategoryNodeData()
  {
  }

  /// <summary>
  /// Конструктор класса CategoryNodeData
  /// </summary>
  /// <param name="name">Отображаемое имя элемента</param>
  /// <param name="triggers">Список триггеров</param>
  /// <param name="allowTriggerInheritance">Разрешать дочерним узлам наследовать триггеры</param>
  /// <param name="triggerFilter">Фильтр триггеров</param>
  public CategoryNodeData(string name, List<ITrigger> triggers, bool allowTriggerInheritance, List<ITrigger> triggerFilter) :
    base(name, triggers, triggerFilter)
  {
    m_allowTriggerInheritance = allowTriggerInheritance;
  }
  /// <summary>
  /// Устанавливает значения по указанному узлу
  /// </summary>
  /// <param name="categoryNodeData">Узел, с которого производится копирование данных</param>
  public void Set(CategoryNodeData categoryNodeData)
  {
    // Copies only the inheritance flag and the name. Link, parent link, triggers and trigger
    // filter keep the values of this node.
    this.AllowTriggerInheritance = categoryNodeData.AllowTriggerInheritance;
    this.Name = categoryNodeData.Name;
  }
}
