namespace Allabex.ApplicationUpdate.Mono.DbUpdate
{
	/// <summary>
	/// Тип контейнера данных с SQL-скриптами обновлений
	/// </summary>
	public enum SqlScriptsContainerType
	{
		/// <summary>
		/// Сборка
		/// </summary>
		Assembly,

		/// <summary>
		/// Папка на диске
		/// </summary>
		Directory,
		
		/// <summary>
		/// Архив
		/// </summary>
		ZipFile,

		/// <summary>
		/// Архив с подмножеством определенных типов файлов
		/// </summary>
		PartialZip
	}
}
