namespace Allabex.SQLAdmin.Configuration
{
	/// <summary>
	/// Тип сервера, к которому происходит подключение: SQL Server или Analysis Services.
	/// </summary>
	public enum ServerType
	{
		SqlServer = 0,
		/// <summary>
		/// Краткое имя SqlServer (так его пишет главная форма).
		/// </summary>
		Sql = SqlServer,
		AS = 1
	}
}
