/*
 * Presenter tying the wiki view to the wiki model; all of its behaviour comes from
 * BaseSvodSimplePresenter.
 */
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels;
using Allabex.Svod.Views.UI;

namespace Allabex.Svod.DomainPresenters.Presenters
{
	#region WikiPresenter

	public class WikiPresenter : BaseSvodSimplePresenter<IWikiView, WikiModel>
	{
	}
	#endregion
}
