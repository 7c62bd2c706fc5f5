namespace Allabex.ApplicationUpdate.Mono
{
	/// <summary>
	/// Результат выполнения скачивания файлов обновления
	/// </summary>
	public enum DownloadResultCode
	{
		/// <summary>
		/// Ошибка
		/// </summary>
		Error,
		
		/// <summary>
		/// Нет подключения к серверу обновлений
		/// </summary>
		NoConnection,
		
		/// <summary>
		/// Отменена пользователем
		/// </summary>
		Cancelled,
		
		/// <summary>
		/// Были скачаны новые или изменные файлы обновления
		/// </summary>
		OK,
		
		/// <summary>
		/// Нет новых или измененных файлов
		/// </summary>
		NoNewerOrChangedFiles
	}
}
