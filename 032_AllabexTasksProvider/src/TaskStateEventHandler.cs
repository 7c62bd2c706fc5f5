namespace Allabex.TasksProvider;

/// <summary>
/// Обработчик нотификации о выводе результата выполнения задачи, предназначенного для отображения пользователю
/// </summary>
/// <param name="taskState">Состояние выполняемой задачи</param>
public delegate void TaskStateEventHandler(TaskState taskState);
