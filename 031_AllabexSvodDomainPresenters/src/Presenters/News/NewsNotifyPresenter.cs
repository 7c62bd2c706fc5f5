using System;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;

namespace Allabex.Svod.DomainPresenters.Presenters.News
{
    /// <summary>
    /// The notice of the new posts of the news feed the application shows at its start (the task CheckSocialNews).
    /// The notice's screen and where the feed's posts come from are shown in no part, so it refuses.
    /// </summary>
    public class NewsNotifyPresenter : SimplePresenter
    {
        /// <summary>Shows the notice of the feed's new posts.</summary>
        public void Open()
        {
            throw new NotSupportedException("The notice screen of the news feed (and where its posts come from) is shown in no part.");
        }
    }
}
