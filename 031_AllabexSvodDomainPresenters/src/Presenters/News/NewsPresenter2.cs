using System;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;

namespace Allabex.Svod.DomainPresenters.Presenters.News
{
    /// <summary>
    /// The screen of the news feed (the menu command OpenSocialNews). The feed's screen and where its posts come
    /// from are shown in no part, so it refuses.
    /// </summary>
    public class NewsPresenter2 : SimplePresenter
    {
        /// <summary>Opens the news feed.</summary>
        public new void BeginOpen()
        {
            throw new NotSupportedException("The screen of the news feed (and where its posts come from) is shown in no part.");
        }
    }
}
