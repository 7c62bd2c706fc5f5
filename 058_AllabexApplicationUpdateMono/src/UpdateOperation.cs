using System.ComponentModel;

namespace Allabex.ApplicationUpdate.Mono
{
	/// <summary>
	/// Выполняемые операции во время обновления
	/// </summary>
	public enum UpdateOperation
	{
		/// <summary>
		/// Ожидание
		/// </summary>
		[Description("Ожидание")]
		None, 
		
		/// <summary>
		/// Проверка подключения
		/// </summary>
		[Description("Проверка подключения")]
		Connect, 
		
		/// <summary>
		/// Проверка обновлений
		/// </summary>
		[Description("Проверка обновлений")]
		CheckUpdates, 
		
		/// <summary>
		/// Загрузка обновлений
		/// </summary>
		[Description("Загрузка обновлений")]
		Download,

        /// <summary>
        /// Обновление БД
        /// </summary>
        [Description("Обновление БД")]
		UpdateDb,

		/// <summary>
		/// Сохранение обновлений
		/// </summary>
		[Description("Сохранение обновлений")]
		Upload,

		/// <summary>
		/// Обновление
		/// </summary>
		[Description("Обновление")]
		Update,

		/// <summary>
		/// Сборка приложения
		/// </summary>
		[Description("Сборка приложения")]
		AssemblyApplication,

		/// <summary>
		/// Ошибка
		/// </summary>
		[Description("Ошибка")]
		Error
	}
}
