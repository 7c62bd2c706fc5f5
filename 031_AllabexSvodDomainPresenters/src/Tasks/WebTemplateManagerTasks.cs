/*
 * Opens the report template manager on a named template for administrators.
 * OpenTemplateByNameAsync checks admin rights first, logs a missing name but goes on with an empty
 * one, and resolves a TemplateManagerPresenter in a top-level window. OpenTemplateAsync then sets
 * the presenter's model for simple mode and opens it.
 */
using static Allabex.Core.ApplicationContext;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Reports.DomainControllers;
using Allabex.Reports.DomainModels;
using Allabex.Reports.DomainObjects.OutcomeIdentifiers;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Utils;
using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Utils;
using Allabex.Core.DomainModels.Abstract;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    public class WebTemplateManagerTasks : Allabex.TasksProvider.Interfaces.IHaveTasks
    {
        public async Task OpenTemplateByNameAsync(string name, CancellationToken cancellationToken)
        {
            // A non-administrator has already been shown a message by the check, so the method
            // just stops.
            var hasAdminAccess = await CheckAdminAccessAsync(cancellationToken);
            if (!hasAdminAccess)
            {
                return;
            }
            
            // A missing name is logged as an error, not rejected; the manager still opens, with an
            // empty start name.
            if (string.IsNullOrEmpty(name))
            {
                name = "";
                Loggers.Main.Error(string.Format(LocalizableResources.TemplateManagerTask_При_запуске_задачи___0___не_указано_имя_шаблона, "Reports.TemplateManager.OpenTemplateName"));
            }
            
            // No data source is passed, and each call builds its identifier from a new Guid.
            TemplateManagerPresenter presenter = await PresenterProvider.ResolvePresenterAsync<TemplateManagerPresenter>(null, new TemplateManagerIdentifier(Guid.NewGuid()), FrameType.TopLevelWindow, null, cancellationToken);
            await OpenTemplateAsync(presenter, name, cancellationToken);
        }

        private async Task OpenTemplateAsync(TemplateManagerPresenter presenter, string name, CancellationToken cancellationToken)
        {
            // The model fields are set before OpenAndBuildAsync: simple mode on, no template task,
            // and the start name, with null turned into an empty string.
            presenter.Model.IsSimpleMode = true;
            presenter.Model.TemplateTask = null;
            presenter.Model.StartTemplateName = name ?? "";
            ViewContextOverride viewConfig = new ViewContextOverride
            {
                FrameInfo = new Core.Views.Abstract.Frame.FrameInfo.FrameInfo
                {
                    Text = string.Format(LocalizableResources.TemplateManagerPresenter_Шаблон___0__, name ?? "...")
                }
            };

            await presenter.OpenAndBuildAsync(null, viewConfig, LoadOutcomeMode.NewOrSinglton, null, cancellationToken);
        }

        private async Task<bool> CheckAdminAccessAsync(CancellationToken cancellationToken)
        {
            SvodUserInfo curUser = await SvodApplication.GetCurrentUserAsync(cancellationToken);
            // The current user is read without a null check; a non-administrator gets a message
            // box and the method returns false.
            if (!curUser.IsAdministrator)
            {
                await ChooseBox.ShowAsync(LocalizableResources.TemplateManagerTask_Для_редактирования_шаблона_необходимы_права_администратора, token: cancellationToken);
                return false;
            }
            return true;
        }

    }
}
