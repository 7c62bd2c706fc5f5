namespace Allabex.ApplicationUpdate.Mono
{
	/// <summary>
	/// Параметры источника обновлений
	/// </summary>
	public enum UpdateSourceType
	{
		/// <summary>
		/// Сервер обновлений
		/// </summary>
		UpdateServer,

		/// <summary>
		/// Сервер баз данных
		/// </summary>
		DbServer,
		
		/// <summary>
		/// Сетевая папка
		/// </summary>
		FileServer,

		/// <summary>
		/// Веб-сервис обновлений (то же, что UpdateServer)
		/// </summary>
		WebService = UpdateServer,

		/// <summary>
		/// Сервис обновлений на сервере баз данных (то же, что DbServer)
		/// </summary>
		DBService = DbServer
	}
}
