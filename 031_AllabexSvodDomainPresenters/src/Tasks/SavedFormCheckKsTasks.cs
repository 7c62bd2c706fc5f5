/*
 * Opens check-protocol frames for saved forms through a UiDataRunner of SavedFormCheckKSPresenter.
 * Both methods build a ReportCalculationsIdentifier that carries the caller's context and requests
 * HTML output. Each then opens a base frame under a fixed key, with a document icon and a title.
 * The two methods differ in action type, key, title and the rule for deferred calculation. The
 * outside check also returns early when it has no groups or rules to check.
 */
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.Tasks;
using Allabex.Core.Views;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;
using Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Utils;

namespace Allabex.Svod.DomainPresenters.Tasks
{
	public class SavedFormCheckKSTasks : IHaveTasks
    {
        private readonly UiDataRunner<SavedFormCheckKSPresenter> m_savedFormCheckKsPresenterRunner;

        private readonly IAppEnvironment m_appEnvironment;        

        public SavedFormCheckKSTasks(
            UiDataRunner<SavedFormCheckKSPresenter> savedFormCheckKsPresenterRunner,
            IAppEnvironment appEnvironment)
        {
            m_savedFormCheckKsPresenterRunner = savedFormCheckKsPresenterRunner;
            m_appEnvironment = appEnvironment;
        }

        public async Task CheckInsideKSAsync(Core.Data.DataSource dataSource, DomainObjects.ModelIdentifiers.Report.ReportCalculations.SavedFormCheckKSContext context, CancellationToken cancellationToken)
        {
            var identifier = new ReportCalculationsIdentifier()
            {
                DeferredCalculate = m_appEnvironment.IsWebApplication && !SvodApplication.GetIsTestMode(AmbientApplicationContext.Current.UserName),
                ActionType = ActionType.SavedFormCheckKs,
                CheckKSContext = context,
                ShowAsHtml = true
            };

            await m_savedFormCheckKsPresenterRunner.OpenAndBuildAsync(
                dataSource,
                @"SAVED_FORM_CHECK_KS",
                identifier,
                FrameType.Base,
                null,
                null,
                null,
                new ViewContextOverride(){
                    FrameInfo = new Core.Views.Abstract.Frame.FrameInfo.FrameInfo()
                    {
                        Icon = ResImageLoader.LoadImage("document"),
                        Text = context.SavedForms != null && context.SavedForms.Count == 1 ? $"Протокол {context.SavedForms[0].FormCode}" : @"Протокол проверки",
                    },
                },
                cancellationToken: cancellationToken
            );            
        }

        public async Task CheckOutsideKSAsync(Core.Data.DataSource dataSource, DomainObjects.ModelIdentifiers.Report.ReportCalculations.SavedFormCheckKSContext context, CancellationToken cancellationToken)
        {
            // && binds tighter than ||, so the method returns silently when the context is null or
            // when GroupsLinks and RulesLinks are both null or empty. One non-empty list is enough
            // to proceed.
            if (context == null ||
                (context.GroupsLinks == null ||
                context.GroupsLinks.Count <= 0) &&
                (context.RulesLinks == null ||
                context.RulesLinks.Count <= 0))
            {
                return;
            }

            var identifier = new ReportCalculationsIdentifier()
            {
                DeferredCalculate = m_appEnvironment.IsWebApplication,
                ActionType = ActionType.SavedFormCheckInstructions,
                CheckKSContext = context,
                ShowAsHtml = true
            };

            // Opened under SAVED_FORM_CHECK_MDKS with the SavedFormCheckInstructions action, so
            // its key and action differ from the inside check.
            await m_savedFormCheckKsPresenterRunner.OpenAndBuildAsync(
                dataSource,
                @"SAVED_FORM_CHECK_MDKS",
                identifier,
                FrameType.Base,
                null,
                null,
                null,
                new ViewContextOverride()
                {
                    FrameInfo = new Core.Views.Abstract.Frame.FrameInfo.FrameInfo()
                    {
                        Text = @"Протокол МДКС",
                        Icon = ResImageLoader.LoadImage("document"),
                    }
                },
                cancellationToken: cancellationToken
            );
        }
    }
}
