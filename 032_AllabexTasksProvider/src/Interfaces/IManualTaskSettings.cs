namespace Allabex.TasksProvider.Interfaces;

/// <summary>
/// Описывает значения, выбранные пользователем для запуска задачи в ручном режиме
/// </summary>
public interface IManualTaskSettings
{
}
