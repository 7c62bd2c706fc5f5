namespace Allabex.TasksProvider.Interfaces;

/// <summary>
/// Помечает класс, содержащий задачи. Экземпляры таких классов создаёт фабрика, заданная через
/// TaskInfo.RegisterTaskClassFactory, а не конструктор по умолчанию
/// </summary>
public interface IHaveTasks
{
}
