/*
 * Registers two menu tasks that open a presenter once for each data source passed in. The first
 * opens the dictionary presenter with the key "ID_DICTIONARY_POOL_USERS". The second opens the
 * options presenter inside an options-form frame.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.Tasks;
using Allabex.Core.Views.Abstract;
using Allabex.Svod.DomainModels;
using Allabex.Svod.Views.UI.Options;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Svod.DomainPresenters.Presenters.Options;

namespace Allabex.Svod.DomainPresenters.Tasks
{
	public static class DictionaryPoolUsersTasks
	{
		[Task("DictionaryPoolUsers", "Пул соединений пользователя")]
		public static void DictionaryPoolUsers(DataSource[] dataSources)
		{
			// An empty array opens nothing.
			foreach (var ds in dataSources)
			{
				var presenter = ds.ResolvePresenter<BaseDictionaryPresenter2>("ID_DICTIONARY_POOL_USERS");
				presenter.BeginOpen();
			}
		}

		[Task("Settings2", "Настройки")]
		public static void Settings2(DataSource[] dataSources)
		{
			foreach (var ds in dataSources)
			{
				// The FrameContext makes the settings open in an OptionsForm frame.
				var presenter = ds.ResolvePresenter<SvodOptionsPresenter2>("SETTINGS", new FrameContext(FrameType.OptionsForm));
				presenter.BeginOpen();
			}
		}
	}
}
