using Allabex.Core.Tasks;
using Allabex.Meta.DomainControllers.Models.Dictionary;
using Allabex.Meta.Views.Objects;
using Allabex.Core.Utils;

namespace Allabex.Meta.MonoViews.Tasks
{
	/// <summary>
	/// Import and export of local dictionaries, keyed by the object code.
	/// </summary>
	public class LocalDictionaryTasks
	{
		/// <summary>
		/// Загружает локальный справочник из файла
		/// </summary>
		/// <param name="outcomeInfo">исходящая информация</param>
		[Task("Meta.Dictionary.LocalImport")]
		public static void Import(DocumentOutcomeInfo outcomeInfo)
		{
			// The object code is the dictionary code. An unknown code ends the import.
			var dictCode = outcomeInfo.ObjectCode;
			var dict = LocalDictionaryManager.GetDictionaryByCode(dictCode);

			if (dict == null)
			{
				return;
			}

			// The filter offers the dictionary's own file name pattern first, then all files.
			var filter = string.Format("Локальный справочник ({0})|{1}|Все файлы (*.*)|*", dictCode, dict.FileName);
		}

		/// <summary>
		/// Экспорт локального справочника в файл
		/// </summary>
		/// <param name="outcomeInfo">исходящая информация</param>
		[Task("Meta.Dictionary.LocalExport")]
		public static void Export(DocumentOutcomeInfo outcomeInfo)
		{
		}
	}
}
