using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.Views.ViewStates.TaskScheduler;

namespace Allabex.Core.DomainControllers.Presenters.TaskScheduler
{
    /// <summary>
    /// The settings screen of a scheduled task: its view edits the task's settings object
    /// (<typeparamref name="TSettings"/>), which it gets in a <see cref="TaskSettingsViewState"/>;
    /// opened with no settings, the view edits new ones.
    /// </summary>
    public class TaskSettingsPresenter<TSettings, TView> : BasePresenter<TView>
        where TSettings : class, new()
        where TView : IView
    {
        public TaskSettingsPresenter(BasePresenterDeps<TView> deps) : base(deps)
        {
        }

        /// <summary>
        /// The settings the view edits.
        /// </summary>
        public TSettings Settings { get; private set; }

        public override Task OnOpened(IViewState viewState, CancellationToken cancellationToken = default(CancellationToken))
        {
            var settingsViewState = viewState as TaskSettingsViewState ?? new TaskSettingsViewState();
            if (!(settingsViewState.Settings is TSettings))
                settingsViewState.Settings = new TSettings();
            Settings = (TSettings)settingsViewState.Settings;
            return base.OnOpened(settingsViewState, cancellationToken);
        }
    }
}
