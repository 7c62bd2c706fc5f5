namespace Allabex.ApplicationUpdate.Mono
{
	/// <summary>
	/// Результат выполнения проверки новых версий обновления
	/// </summary>
	public enum CheckUpdatesResultCode
	{
		/// <summary>
		/// Ошибка
		/// </summary>
		Error,

		/// <summary>
		/// Нет подключения к серверу обновлений
		/// </summary>
		NotConnection,
		
		/// <summary>
		/// Отменена пользователем
		/// </summary>
		Cancelled,

		/// <summary>
		/// Доступны обновления
		/// </summary>
		NewVersionRelease,

		/// <summary>
		/// Файлы приложения отличаются от файлов обновления
		/// </summary>
		FilesChanged,

		/// <summary>
		/// Файлы приложения не отличаются от файлов обновления
		/// </summary>
		FilesNotChanged,

		/// <summary>
		/// Обновления не найдены
		/// </summary>
		UpdatesNotFound
	}
}
