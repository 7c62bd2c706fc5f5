/*
 * Picks the data source with complex id 50, taking the main source when it matches and otherwise
 * requiring exactly one matching alternative source.
 */
using Allabex.Core;
using Allabex.Core.Data;
using System.Linq;
namespace Allabex.SMEV.Utils
{
	public static class AppContextHelper
	{
		/// <summary>
		/// Получение комплекса СМЭВ
		/// </summary>
		/// <param name="smevDataSource">источник данных</param>
		/// <param name="error">ошибка</param>
		public static bool GetSmevDataSource(out DataSource smevDataSource, out string error)
		{
			// On failure the source stays null and error holds the message.
			smevDataSource = null;
			error = null;
			if (ApplicationContext.Current.MainDataSource.ComplexId == 50)
			{
				smevDataSource = ApplicationContext.Current.MainDataSource;
				return true;
			}
			var sources = ApplicationContext.Current.AlternativeDataSources.Where(source => source.ComplexId == 50).ToList();
			if (sources.Count == 0)
			{
				error = "Комплекс СМЭВ не найден.";
				return false;
			}
			// Several matches fail rather than picking one.
			if (sources.Count > 1)
			{
				error = "Найдено несколько комплексов СМЭВ.";
				return false;
			}
			smevDataSource = sources[0];
			return true;
		}
	}
}
