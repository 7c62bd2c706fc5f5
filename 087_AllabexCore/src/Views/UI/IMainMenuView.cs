using System;
using Allabex.Core.DomainModels;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Events.EventHandlers;
using ViewContext = Allabex.Core.Views.Abstract.ViewContext.ViewContext;

namespace Allabex.Core.Views.UI
{
    /// <summary>
    /// The main menu and toolbars of the main window, drawn from the navigation tree
    /// (<see cref="OutcomeInfo"/>); it tells its presenter which tool was clicked and keeps the
    /// child windows to activate.
    /// </summary>
    public interface IMainMenuView : IDisposable
    {
        event ViewEH CallHandler;

        event EventHandler<MainMenuEventArgs> ToolClick;

        event EventHandler<OpenedViewEventArgs> Drawn;

        event OnWindowActivated WindowActivated;

        ViewContext ViewContext { get; set; }

        bool IsInitialized { get; set; }

        IOutcomeInfo OutcomeInfo { get; set; }

        object ToolbarsManager { get; }

        void Configure();

        /// <summary>
        /// Builds the menu and toolbars from <see cref="OutcomeInfo"/>.
        /// </summary>
        void Draw();

        object GetMainForm();

        void ChangeState(string code, bool state);

        void OnClosing();

        void BindMdiParent(object formObj);

        /// <summary>
        /// Activates the child window of the number (0 for the last activated).
        /// </summary>
        void ActivateChild(int childNum);
    }
}
