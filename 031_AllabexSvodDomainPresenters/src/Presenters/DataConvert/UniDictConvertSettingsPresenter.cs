/*
 * Presenter for the settings of one converted dictionary, with all of its behaviour inherited from
 * BaseSvodSimplePresenter.
 */
using Allabex.Core.Identifiers;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Svod.DomainModels.DataConvert;
using Allabex.Svod.Views.UI.DataConvert;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Abstract;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.Utils.Constants;
using Allabex.Core.Collections;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Utils;

namespace Allabex.Svod.DomainPresenters.Presenters.DataConvert
{
	/// <summary>
	/// No members are declared here, so events, opening and selection all come from the base
	/// presenter for this view and model.
	/// </summary>
	public class UniDictConvertSettingsPresenter : BaseSvodSimplePresenter<IUniDictConvertSettingsView, UniDictConvertSettingsModel>
	{
		
	}
}
