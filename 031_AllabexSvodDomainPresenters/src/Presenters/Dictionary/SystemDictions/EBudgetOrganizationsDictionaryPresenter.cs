/*
 * Runs the background group operations of a dictionary view, choosing the action by the operation
 * code string. The three load codes all call the same OpenBudgetTasks load method and differ only
 * in which slot of CodesForUbpLoad carries the input. EDIT resolves an
 * EBudgetOrganizationPresenter and opens it modally for one existing record. CREATE_ORGANIZATION
 * opens a modal organization frame through the injected UiDataRunner. Any other code goes to the
 * base presenter.
 */
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.Identifiers;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
    public class EBudgetOrganizationsDictionaryPresenter : BaseDictionaryPresenter<IEBudgetOrganizationsDictionaryView, BaseDictionaryModel>
    {
        /// <summary>
        /// Performs the load work for LOAD, LOAD_BY_INN and CUSTOM_LOAD.
        /// </summary>
        private readonly OpenBudgetTasks m_openBudgetTasks;

        /// <summary>
        /// Used only by CREATE_ORGANIZATION to open the new-organization frame.
        /// </summary>
        private readonly UiDataRunner<OrganizationPresenter> m_organizationPresenterRunner;

        public EBudgetOrganizationsDictionaryPresenter(
            BaseDictionaryPresenterDeps<IEBudgetOrganizationsDictionaryView, BaseDictionaryModel> deps,
            OpenBudgetTasks openBudgetTasks,
            UiDataRunner<OrganizationPresenter> organizationPresenterRunner)
            : base(deps)
        {
            m_openBudgetTasks = openBudgetTasks;
            m_organizationPresenterRunner = organizationPresenterRunner;
        }

        /// <summary>
        /// Operation codes are compared as exact, case-sensitive strings.
        /// </summary>
        public override async Task BackgroundOperationAsync(ObjectGroupOperationEventArgs args, CancellationToken token)
        {
            switch (args.OperationCode)
            {
                case "LOAD":
                    // The selected object codes go in the first slot and the other two are null.
                    await m_openBudgetTasks.LoadDictUBPFromEBAsync(this,
                        new OpenBudgetTasks.CodesForUbpLoad(args.ObjectCodes, null, null), token);
                    break;

                case "LOAD_BY_INN":
                    // The same selected codes go in the second slot, with the other two slots
                    // null.
                    await m_openBudgetTasks.LoadDictUBPFromEBAsync(this,
                       new OpenBudgetTasks.CodesForUbpLoad(null, args.ObjectCodes, null), token);
                    break;

                case "CUSTOM_LOAD":
                    // The third slot carries a FILTER string read from the additional arguments;
                    // an empty string is passed when FILTER is absent.
                    await m_openBudgetTasks.LoadDictUBPFromEBAsync(this,
                       new OpenBudgetTasks.CodesForUbpLoad(null, null, args.GetAdditional<string>("FILTER", string.Empty)), token);
                    break;
                case "EDIT":
                    // Only the first selected link is used, so this code expects at least one link
                    // in ObjectLinks.
                    int ubpRef = args.ObjectLinks[0];
                    string header = args.Additional.GetStringValue("HEADER");
                    var identifier = new OrganizationIdentifier { Link = ubpRef };
                    var presenter = await PresenterProvider.ResolvePresenterAsync<EBudgetOrganizationPresenter>(DataSource,
                                                                                                  identifier,
                                                                                                  FrameType.Modal,
                                                                                                  null,
                                                                                                  token);
                    // The frame shows the "document" icon and takes its caption from the HEADER
                    // value.
                    var viewContext = new ViewContextOverride
                    {
                        FrameInfo = new FrameInfo { Icon = ResImageLoader.LoadImage("document"), Text = header }
                    };
                    await presenter.OpenAndBuildAsync(viewContext: viewContext, token: token);
                    break;

                case "CREATE_ORGANIZATION":
                    byte codeType = args.Additional.GetByteValue("CODE_TYPE");
                    int ubpLink = args.Additional.GetIntValue("LINK");
                    // Link is taken from GetFakeLink rather than the selected record, whose LINK
                    // goes into LinkRUBP instead. The CODE_TYPE byte is cast straight to
                    // OrganizationCodeCreationType, so a byte of 1 becomes the enum member whose
                    // underlying value is 1.
                    var identifierOrg = new OrganizationIdentifier { Link = SvodConstants.GetFakeLink(), CopyLink = null, LinkRUBP = ubpLink, CodeType = (OrganizationCodeCreationType)codeType };
                    var viewContextOrg = new ViewContextOverride
                    {
                        FrameInfo = new FrameInfo { Text = "Новая организация" }
                    };


                    var dataRunner = m_organizationPresenterRunner;

                    // No data source id is passed; the frame is opened as a modal.
                    await dataRunner.OpenAndBuildAsync(DataSource, dataSourceId: null, identifier: identifierOrg,
                        frameType: FrameType.Modal,
                        viewContext: viewContextOrg,
                        cancellationToken: token);
                    break;
                default:
                    // Codes that match no case fall through here, so operations handled by the
                    // base presenter keep working.
                    await base.BackgroundOperationAsync(args, token);
                    break;
            }
        }
    }
}
