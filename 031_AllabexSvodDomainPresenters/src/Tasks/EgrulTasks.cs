/*
 * Synchronises a caller-supplied list of organisation links with EGRUL from a presenter and shows
 * the outcome as an HTML protocol. A two-column DataTable is created first and handed to each
 * OrganizationModel's SyncOrgWithEGRULAsync. All of that runs inside one TaskBuilder operation in
 * the presenter's view context, with progress text. Afterwards a non-empty protocol is rendered
 * with the current user's custom CSS, but only on views implementing IBaseSvodView. Any exception
 * from the whole sequence goes to ExceptionUtils.SaveAndShowError instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Core.Tasks;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Core.Views.Multithreading;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.Utils.Html;
using Allabex.Svod.Utils.Utils;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    public class EgrulTasks : Allabex.TasksProvider.Interfaces.IHaveTasks
    {
        /// <summary>
        /// Resolves a separate OrganizationModel for each link, while the accessor below supplies
        /// the user whose HtmlCustomCss styles the protocol.
        /// </summary>
        private readonly ModelProvider<OrganizationModel> m_organizationModelProvider;
        private readonly ISvodUserAccessor m_svodUserAccessor;
        
        public EgrulTasks(ModelProvider<OrganizationModel> organizationModelProvider, ISvodUserAccessor svodUserAccessor)
        {
            m_organizationModelProvider = organizationModelProvider;
            m_svodUserAccessor = svodUserAccessor;
        }

        /// <summary>
        /// Marked with TaskAttribute "Svod.SyncOrgsWithEGRUL". An empty links list runs no
        /// iterations and leaves the protocol empty, so nothing is shown.
        /// </summary>
        [TaskAttribute("Svod.SyncOrgsWithEGRUL")]
        public async Task SyncOrgsWithEGRULAsync(IPresenter presenter, List<int> links, CancellationToken cancellationToken = default)
        {
            // Протокол синхронизации
            DataTable protocol = new DataTable();
            // These column names match the keys of the schema dictionary below, which pairs each
            // of them with a caption for the HTML output.
            protocol.AddColumn("code", typeof(string));
            protocol.AddColumn("result", typeof(string));

            // Синхронизируем
            try
            {
                await TaskBuilder
                    .FromAsync(async (p, ct) =>
                    {
                        for (var i = 0; i < links.Count; i++)
                        {
                            // Progress is 1-based, so three links report "1 из 3", "2 из 3" and "3
                            // из 3".
                            p.Report(new ProgressInfo($"Синхронизация: {i + 1} из {links.Count}"));

                            OrganizationIdentifier orgIdent = new OrganizationIdentifier() { Link = links[i], HideMessages = true };

                            // Модель организации
                            OrganizationModel orgModel = m_organizationModelProvider.ResolveModel(presenter.DataSource, orgIdent, ct);
                            // Each model is built before its sync call, using the operation's
                            // progress reporter and token.
                            await orgModel.BuildAsync(p, ct).ConfigureAwait(false);

                            await orgModel.SyncOrgWithEGRULAsync(protocol, ct);
                        }
                        return;
                    })
                    .RunInViewContext(presenter.ViewContext, "Синхронизация...").ConfigureAwait(false);

                if (protocol.Rows.Count > 0)
                {
                    //Если есть протокол - показываем его
                    IView view = presenter.View;

                    if (view is IBaseSvodView viewSvod)
                    {
                        Dictionary<string, string> schema = new Dictionary<string, string>
                        {
                            {"code", "Код организации"},
                            {"result", "Результат синхронизации"},
                        };

                        var currentUser = await m_svodUserAccessor.GetCurrentUserAsync(cancellationToken);
                        StringBuilder sb = SvodHtmlProtocol.GetHtmlProtocol(protocol, schema, "Протокол синхронизации", currentUser.HtmlCustomCss);
                        viewSvod.ShowHtmlProtocol(sb.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // Everything raised above lands here, including cancellation, so the method itself
                // completes normally after saving and showing the error.
                ExceptionUtils.SaveAndShowError(presenter.DataSource, "Ошибка при синхронизации справочника организаций", ex);
            }
        }
    }
}
