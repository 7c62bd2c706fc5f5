/*
 * Provides a task, registered under the key "Svod.SendMailInSupport", that opens the user contact
 * form. The form is opened for the main data source in the Control frame state.
 */
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.Tasks;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainPresenters.Presenters;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    public class StatusBarTasks : IHaveTasks
    {
        private readonly ISvodDataSourceProvider m_svodDataSourceProvider;
        private readonly UiDataRunner<UserContactFormPresenter> m_userContactFormPresenterRunner;
        public StatusBarTasks(
            ISvodDataSourceProvider svodDataSourceProvider,
            UiDataRunner<UserContactFormPresenter> userContactFormPresenterRunner)
        {
            m_svodDataSourceProvider = svodDataSourceProvider;
            m_userContactFormPresenterRunner = userContactFormPresenterRunner;
        }

        [TaskAttribute("Svod.SendMailInSupport")]
        public async Task SendMailInSupportAsync(CancellationToken cancellationToken = default)
        {
            // If no main data source is returned, the task ends quietly without opening the form.
            var ds = await m_svodDataSourceProvider.GetMainDataSourceAsync(cancellationToken);
            if (ds != null)
            {
                await m_userContactFormPresenterRunner.OpenAndBuildAsync(ds, targetState: FrameType.Control, cancellationToken: cancellationToken);
            }
        }
    }
}
