namespace Allabex.TasksProvider.Attributes;

using System;

/// <summary>
/// Атрибут, указывающий, что, при анализе сборки с помощью системы задач, необходимо создать узел в дереве для указаного триггера
/// </summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
public class TriggerAttribute : Attribute
{
  /// <summary>
  /// AllowMultiple lets one method carry several of these, one per trigger type. The type passed in
  /// is stored without any check that it implements ITrigger.
  /// </summary>
  private readonly Type m_triggerType;

  /// <summary>
  /// Конструктор по умолчанию, класса TriggerAttribute
  /// </summary>
  /// <param name="triggerType">Тип создаваемого триггера</param>
  public TriggerAttribute(Type triggerType)
  {
    m_triggerType = triggerType;
  }

  /// <summary>
  /// Тип создаваемого триггера
  /// </summary>
  public Type TriggerType
  {
    get { return m_triggerType; }
  }
}
