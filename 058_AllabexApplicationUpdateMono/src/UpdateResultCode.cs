namespace Allabex.ApplicationUpdate.Mono
{
	/// <summary>
	/// Результат выполнения обновления
	/// </summary>
	public enum UpdateResultCode
	{
		/// <summary>
		/// Результат неизвестен
		/// </summary>
		Unknown,
		
		/// <summary>
		/// Обновление приостановлено
		/// </summary>
		UpdateOff,
        
		/// <summary>
		/// Ошибка обновления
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
		/// Обновления на сервере не найдены
		/// </summary>
		UpdatesNotFound,
		
		/// <summary>
		/// Нет новых и измененных файлов
		/// </summary>
		NoNewerOrChangedFiles,
		
		/// <summary>
		/// Обновлено успешно
		/// </summary>
		OK
	}
}
