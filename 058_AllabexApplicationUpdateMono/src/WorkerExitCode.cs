namespace Allabex.ApplicationUpdate.Mono
{
	/// <summary>
	/// Факт завершения работы обновлятора.
	/// </summary>
	public enum WorkerExitCode
	{
		/// <summary>
		/// Ошибка.
		/// </summary>
		Error = -1,

		/// <summary>
		/// Успешное выполнение.
		/// </summary>
		OK = 0,

		/// <summary>
		/// Отмена пользователем
		/// </summary>
		Cancel = 1,
	}
}
