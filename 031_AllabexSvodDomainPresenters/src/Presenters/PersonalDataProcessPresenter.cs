/*
 * Presenter for the personal data process view that adds no behaviour of its own. Its event
 * handling, selection and loading all come from BaseSvodPresenter, which gets its view, model and
 * services from the single dependency record passed to the constructor.
 */
#nullable enable

using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Multithreading;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.Views.UI;

namespace Allabex.Svod.DomainPresenters.Presenters
{
	public class PersonalDataProcessPresenter : BaseSvodPresenter<IPersonalDataProcessView, PersonalDataProcessModel>
	{
		public PersonalDataProcessPresenter(SvodPresenterDeps<IPersonalDataProcessView, PersonalDataProcessModel> deps)
			: base(deps)
		{
		}
	}
}
