/*
 * Routes the LOAD group operation on a system dictionary to a dedicated loader, chosen by the
 * model's entity ID, and passes all other operation codes to the base dictionary presenter. For
 * example, LOAD with entity ID "EB_DICT_VR" calls LoadUniDictVRAsync with this presenter and
 * returns without running the base handling.
 */
using System.Threading;
using System.Threading.Tasks;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
	/// <summary>
	/// Presenter Словаря Системных справочников.
	/// </summary>
	public class EBudgetDictionaryPresenter : BaseDictionaryPresenter<IEBudgetDictionaryView, EBudgetDictionaryModel>
	{
		/// <summary>
		/// Supplies the per-dictionary load operations used for LOAD.
		/// </summary>
		private readonly OpenBudgetTasks m_openBudgetTasks;

		public EBudgetDictionaryPresenter(BaseDictionaryPresenterDeps<IEBudgetDictionaryView, EBudgetDictionaryModel> deps,
			OpenBudgetTasks openBudgetTasks) : base(deps)
		{
			m_openBudgetTasks = openBudgetTasks;
		}


		/// <inheritdoc />
		public override async Task BackgroundOperationAsync(ObjectGroupOperationEventArgs args, CancellationToken token)
		{
			// Для загрузки запускаем отдельную задачу, в том числе и для АИП	
			if (args.OperationCode == "LOAD")
			{
				// Each listed ID maps to exactly one loader, and every case returns, so the base
				// handling never runs for LOAD.
				switch (Model.EntityID.Value)
				{
					case "EB_DICT_INCOMEFB":
						await m_openBudgetTasks.LoadUniDictIncomeFBAsync(this, token);
						return;
					case "EB_DICT_SOURCESFB":
						await m_openBudgetTasks.LoadUniDictSourcesFBAsync(this, token);
						return;
					case "EB_DICT_CSRFB":
						await m_openBudgetTasks.LoadUniDictCSRFBAsync(this, token);
						return;
					case "EB_DICT_VR":
						await m_openBudgetTasks.LoadUniDictVRAsync(this, token);
						return;
					case "EB_DICT_RZPR":
						await m_openBudgetTasks.LoadUniDictRZPRAsync(this, token);
						return;
					case "EB_DICT_FAIP":
						await m_openBudgetTasks.LoadFAIPFromEBAsync(this, token);
						return;
					// For LOAD with an unlisted entity ID nothing is loaded, and the base handling
					// is skipped as well.
					default:
						return;
				}
			}

			// Reached only when the operation code is not LOAD.
			await base.BackgroundOperationAsync(args, token);
		}
	}
}
