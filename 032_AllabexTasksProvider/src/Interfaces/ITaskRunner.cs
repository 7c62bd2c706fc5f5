namespace Allabex.TasksProvider.Interfaces;

using System;
using System.Reflection;

/// <summary>
/// Описывает интерфейс для запуска дочерних Runner'ов.
/// </summary>
public interface ITaskRunner
{
	/// <summary>
	/// Запускает задачу
	/// </summary>
	/// <param name="type">Тип, где находится метод задачи</param>
	/// <param name="mi">Метод, являющийся задачей</param>
	/// <param name="target">Перехватчик говорит узлу, где надо мониторить</param>
	/// <param name="args">Аргументы, передаваемые задачей</param>
	/// <returns>Результат выполнения задачи</returns>
	object Execute(Type type, MethodInfo mi, out IHaveTasks target, params object[] args);
}
