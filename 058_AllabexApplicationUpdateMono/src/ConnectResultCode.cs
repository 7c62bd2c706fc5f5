namespace Allabex.ApplicationUpdate.Mono
{
	/// <summary>
	/// Результат выполнения подключения к серверу обновления
	/// </summary>
	public enum ConnectResultCode
	{
		/// <summary>
		/// Нет результатов выполнений
		/// </summary>
		Unknown = 0,
		
		/// <summary>
		/// Не удалось подключится к серверу
		/// </summary>
		NO,
		
		/// <summary>
		/// Успещно подключились
		/// </summary>
		OK,
		
		/// <summary>
		/// Отменена пользователем
		/// </summary>
		Cancelled
	}
}
