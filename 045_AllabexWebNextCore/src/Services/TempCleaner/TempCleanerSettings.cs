using System;
using System.IO;
using Allabex.WebNext.Core.Configuration;

namespace Allabex.WebNext.Core.Services.TempCleaner
{
	/// <summary>
	/// Класс, содержащий настройки сервиса очистки временной папки.
	/// </summary>
	public class TempCleanerSettings
	{
		/// <summary>
		/// Имя секции.
		/// </summary>
        public const string NAME = nameof(TempCleanerSettings);

		/// <summary>
        /// Включает или отключает работу сервиса.
		/// </summary>
        public bool Enabled { get; set; } = true;

        /// <summary>
		/// Пути до папок, содержимое которых нужно проверить на обсолентность.
		/// </summary>
        public string[] Paths { get; set; } = Array.Empty<string>();

        /// <summary>
		/// Пути до папок, которые следует исключить.
		/// </summary>
        public string[] ExceptSubpaths { get; set; } = Array.Empty<string>();

        /// <summary>
		/// Имена файлов, которые следует исключить.
		/// </summary>
        public string[] ExceptNames { get; set; } = Array.Empty<string>();

        /// <summary>
		/// Шаблон поиска.
		/// </summary>
        public string SearchPattern { get; set; } = "*.*";

        /// <summary>
		/// Глубина поиска.
		/// </summary>
        public SearchOption SearchOption { get; set; } = SearchOption.AllDirectories;

        /// <summary>
		/// Период срабатывания сервиса.
        /// Значение по умолчанию - 24 часа.
		/// </summary>
        public TimeSpan Period { get; set; } = TimeSpan.FromDays(1);

        /// <summary>
		/// Период устаревания файлов.
        /// Значение по умолчанию - 6 часов.
		/// </summary>
        public TimeSpan ObsolescencePeriod { get; set; } = TimeSpan.FromHours(6);
    }
}
