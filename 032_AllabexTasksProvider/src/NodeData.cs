namespace Allabex.TasksProvider;

using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Allabex.Utilities;
using Allabex.Utilities.Serialization;
using Allabex.TasksProvider.Interfaces;

using Newtonsoft.Json;

/// <summary>
/// Класс, хранящий детали элемента дерева задач 
/// </summary>
[Serializable()]
[XmlInclude(typeof(TaskNodeData))]
[XmlInclude(typeof(CategoryNodeData))]
[XmlInclude(typeof(SystemCategoryNodeData))]
public class NodeData
{
  private int m_link;
  private int m_parentLink;
  private string m_name;
  private SerializableArrayList m_triggers;
  private SerializableArrayList m_triggerFilter;
  private int m_dfsIndex;
  private int m_depth;

  /// <summary>
  /// Ссылка узла дерева
  /// </summary>
  public int Link { get => m_link; set => m_link = value; }
  /// <summary>
  /// Ссылка родительского узла дерева
  /// </summary>
  public int ParentLink { get => m_parentLink; set => m_parentLink = value; }
  /// <summary>
  /// Отображаемое имя узла дерева
  /// </summary>
  public string Name { get => m_name; set => m_name = value; }

  /// <summary>
  /// Триггеры задачи
  /// </summary>
  public SerializableArrayList Triggers
  {
    // Lazy creation means readers never get null, even after XML deserialization that left the
    // list unset.
    get => m_triggers ?? (m_triggers = new SerializableArrayList()); set => m_triggers = value;
  }
  /// <summary>
  /// Фильтр триггеров
  /// </summary>
  public SerializableArrayList TriggerFilter
  {
    get => m_triggerFilter ?? (m_triggerFilter = new SerializableArrayList()); set => m_triggerFilter = value;
  }
  /// <summary>
  /// Постфиксный индекс. Течение древа из листовых узлов к корню.
  /// </summary>
  [XmlIgnore]
  public int DFSIndex { get => m_dfsIndex; set => m_dfsIndex = value; }
  /// <summary>
  /// Поверхностная глубина древа
  /// </summary>
  [XmlIgnore]
  public int Depth { get => m_depth; set => m_depth = value; }

  ///xml-сериализация
  protected NodeData()
  {
  }

  /// <summary>
  /// Конструктор класса NodeData
  /// </summary>
  /// <param name="name">Отображаемое имя элемента</param>
  /// <param name="triggers">Список триггеров</param>
  /// <param name="triggerFilter">Фильтр триггеров</param>
  public NodeData(string name, List<ITrigger> triggers, List<ITrigger> triggerFilter)
  {
    // Each node gets a fresh link from Utils.GetULink31 when built in code. The XML constructor
    // skips this, so a deserialized node takes its link from the stored data.
    this.m_link = Utils.GetULink31();
    this.m_name = name;
    m_triggers = new SerializableArrayList();
    // AddRange copies the elements into the new list, so later changes to the caller's list do not
    // reach the node. Null arguments are not guarded here.
    m_triggers.AddRange(triggers);
    m_triggerFilter = new SerializableArrayList();
    m_triggerFilter.AddRange(triggerFilter);
  }
}
