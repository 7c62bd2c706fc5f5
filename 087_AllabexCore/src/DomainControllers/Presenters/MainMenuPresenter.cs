using System;
using Allabex.Core.DomainModels;
using Allabex.Core.Views.UI;

namespace Allabex.Core.DomainControllers.Presenters
{
    /// <summary>
    /// Presenter of the main menu: draws its view from the navigation tree and activates the child
    /// windows the window list names.
    /// </summary>
    public class MainMenuPresenter : IDisposable
    {
        public MainMenuPresenter(IMainMenuView view)
        {
            View = view;
        }

        public IMainMenuView View { get; private set; }

        /// <summary>
        /// Draws the menu and toolbars from <paramref name="outcomeInfo"/> (the navigation tree).
        /// </summary>
        public void Open(IOutcomeInfo outcomeInfo)
        {
            View.OutcomeInfo = outcomeInfo;
            if (!View.IsInitialized)
            {
                View.Configure();
                View.IsInitialized = true;
            }
            View.Draw();
        }

        /// <summary>
        /// Activates the child window of the number in the window list.
        /// </summary>
        public void ActivateChild(int childNum)
        {
            View.ActivateChild(childNum);
        }

        public void Dispose()
        {
            View.Dispose();
        }
    }
}
