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
		FileServer
	}
}
