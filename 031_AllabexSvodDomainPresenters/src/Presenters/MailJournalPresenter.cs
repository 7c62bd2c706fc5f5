using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels;
using Allabex.Svod.Views.UI;
using Allabex.Core.Multithreading;
using Allabex.Svod.Views.Events;
using Allabex.Svod.Views.ViewStates;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Svod.Utils;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.DomainObjects;
using Allabex.Svod.DomainPresenters.Presenters;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Utils;

namespace Allabex.Svod.DomainPresenters.Presenters
{
	// Журнал почтовых сообщений
	public class MailJournalPresenter : BaseSvodSimplePresenter<IMailJournalView, MailJournalModel>
	{
	}
}
