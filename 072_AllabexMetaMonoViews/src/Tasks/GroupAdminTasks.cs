using Allabex.Core.Tasks;
using Allabex.Meta.Views.Objects;
using Allabex.Core.Utils;

namespace Allabex.Meta.MonoViews.Tasks
{
	public static class GroupAdminTasks
	{
		/// <summary>
		/// Импорт посредством индивидуальной таски администратора
		/// </summary>
		/// <param name="outcomeInfo">Документ импорта</param>
		[Task("Meta.GroupAdmin.Import")]
		public static void GroupAdminImport(GroupAdminOutcomeInfo outcomeInfo)
		{
			// With an empty tree no prompt is shown and existing records are kept.
			var clearBeforeImport = false;
			if (outcomeInfo.Outcome.Data.Tables[0].Rows.Count > 0)
			{
				// Choice numbers follow the button order: 1 Add, 2 Replace, 3 Cancel.
				var chooseResult = ChooseBox.Show("В дереве уже существуют записи", "Внимание", ChooseIcons.Question, "Добавить; Заменить; Отмена");
				if (chooseResult == 3)
				{
					return;
				}

				// Only Replace (choice 2) clears the existing records before the import.
				clearBeforeImport = chooseResult == 2;
			}
		}

		/// <summary>
		/// Экспорт посредством индивидуальной таски администратора
		/// </summary>
		/// <param name="outcomeInfo">Документ для экспорта</param>
		[Task("Meta.GroupAdmin.Export")]
		public static void GroupAdminExport(GroupAdminOutcomeInfo outcomeInfo)
		{
		}
	}
}
