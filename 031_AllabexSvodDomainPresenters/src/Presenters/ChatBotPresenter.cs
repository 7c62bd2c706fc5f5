/*
 * Declares an asynchronous presenter that pairs IChatBotView with ChatBotModel and adds no
 * members; its KnownViewContext attribute names a user-window frame and the default cancel policy.
 */
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Svod.DomainModels;
using Allabex.Svod.Views.UI;

namespace Allabex.Svod.DomainPresenters.Presenters
{
    [KnownViewContext(FrameType.UserWindow, CancelPolicy.Default)]
    public class ChatBotPresenter : AsyncPresenter<IChatBotView, ChatBotModel>
    {
    }
}
