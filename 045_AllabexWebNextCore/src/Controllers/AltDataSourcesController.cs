/*
 * Lists the alternative data sources available to the current user session and loads a navigation
 * tree from one of them on demand. Get asks the data-sources model for every source and keeps
 * those that pass the complex-selection rule in the session's AlternativeDataSources list. It
 * saves the session and returns the kept sources as folder nodes. LoadAdditionalNavigatorTree
 * later looks a source up in that saved list by id, so Get must run first. It connects the source
 * if needed through ConnectDataSourceAsync, which copies credentials from the session's main data
 * source, and then prefixes every node link with the source key.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Graphics;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Exceptions;
using Allabex.Core.Tree;
using Allabex.Core.WorkingMachine;
using Allabex.WebNext.Core.Dto;
using Allabex.Webservice.Client;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.Services.Common.SslPolicy;

namespace Allabex.WebNext.Core.Controllers;

public class AltDataSourcesController : BaseController
{
    private readonly ModelProvider<DataSourcesModel>      m_dataSourcesModelProvider;
    private readonly ModelProvider<NavigationTreeModel>      m_navigationTreeModelProvider;
    /// <summary>
    /// Opens application-service clients and reads service info for sources reached over a web
    /// service.
    /// </summary>
    private readonly ServiceHelper m_serviceHelper;
    /// <summary>
    /// Registers the service URL's certificates before the first web-service call to a source that
    /// is not yet connected.
    /// </summary>
    private readonly IServerCertificateValidator m_serverCertificateValidator;

    public AltDataSourcesController(ModelProvider<DataSourcesModel> dataSourcesModelProvider,
        ModelProvider<NavigationTreeModel> navigationTreeModelProvider,
        ILoggerFactory loggerFactory,
        IUserSessionAccessor userSessionAccessor,
        ServiceHelper serviceHelper, IServerCertificateValidator serverCertificateValidator) : base(loggerFactory, userSessionAccessor)
    {
        m_dataSourcesModelProvider   = dataSourcesModelProvider;
        m_navigationTreeModelProvider = navigationTreeModelProvider;
        m_serviceHelper = serviceHelper;
        m_serverCertificateValidator = serverCertificateValidator;
    }

    public async Task<AltDataSourcesGetResponseDto> Get(CancellationToken cancellationToken = default)
    {
        var sourcesNodes = new List<DataSourceNode>();
        try
        {
            var userSession = UserSession;
            var dataSourcesModel = m_dataSourcesModelProvider.ResolveModel(userSession.DataSource, null, null, cancellationToken);
            var outcome = await dataSourcesModel.GetDataAsync(null, cancellationToken);
            // An empty result returns success with no nodes and leaves the session's previous
            // alternative list untouched, because the Clear below is skipped.
            if (outcome.DataSources.Count == 0) return new AltDataSourcesGetResponseDto() { data = sourcesNodes, success = true };

            // The list is rebuilt from scratch on each non-empty call, so a source the backend no
            // longer returns disappears from the session after the Save below.
            userSession.AlternativeDataSources.Clear();

            foreach (var ds in outcome.DataSources)
            {
                // A source is skipped when the application mask has the bit for the session's own
                // complex set and the session connection's ComplexMask lacks the bit for this
                // source's complex. Example: with session ComplexId 3 and bit 3 set in the
                // application mask, a source with ComplexId 5 is skipped unless bit 5 (value 32)
                // is set in the connection mask. Skipped sources get NeedComplexSelection and are
                // neither stored nor returned.
                if (((long)((ApplicationContext)WebApplicationContext.Current).NeedHaveComplexSelectionComplexMask & 1L << userSession.DataSource.ComplexId) > 0 &&
                    (userSession.DataSource.Connection.ComplexMask & 1L << ds.ComplexId) == 0)
                    {
                        ds.State = DataSourceState.NeedComplexSelection;
                        continue;
                    }
                userSession.AlternativeDataSources.Add(ds);
                // The "id:complexId" key serves as both Link and RelID, and
                // LoadAdditionalNavigatorTree reuses it as the prefix for every tree node.
                var navId       = $"{ds.Id}:{ds.ComplexId}";
                // A source is flagged as an archive when one fixed bit is set in its connection
                // mask or when its complex id equals one fixed value.
                var isFileArchive = (ds.Connection.ComplexMask & 0x2000000000) != 0 ||
                                    ds.ComplexId == 37;
                sourcesNodes.Add(new DataSourceNode
                {
                    Link = navId,
                    RelID = navId,
                    NodeSType = "NODE_FOLD_ALT_DS",
                    Name = ds.Name,
                    Image = "heracly",
                    IsFold = true,
                    NodeFontStyle = KsFontStyle.Bold,
                    IsFileArchive = isFileArchive,
                    DataSource = ds
                });
            }

            await userSession.Save();

        }
        catch (Exception e)
        {
            // Any failure, including one in Save, is logged and turned into a success=false
            // response instead of an HTTP error, and the nodes gathered so far are discarded.
            Logger.LogError(e, "Ошибка подключения списка источников");
            return new AltDataSourcesGetResponseDto()
            {
                success = false,
                message = ErrorManager.CreateError(e, "Ошибка подключения списка источников", "", null, false, UserSession)
            };
        }

        return new AltDataSourcesGetResponseDto() { data = sourcesNodes, success = true };
    }

    public async Task<ActionResult<AltDataSourcesNavigatorResponseDto>> LoadAdditionalNavigatorTree([FromBody] LoadAdditionalNavigatorRequestDto requestDto, CancellationToken cancellationToken = default)
    {
        // Check whether the request is valid and return an array of erors
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }
        int id = requestDto.id;
        DataSource ds = null;
        try
        {
            var userSession = UserSession;
            var sources=userSession.AlternativeDataSources;
            // Lookup is by Id only and takes the first match. A null session list is handled like
            // a missing source and answered with success=false.
            ds=sources?.FirstOrDefault(d=>d.Id==id);
            if(ds==null)
            {
                return new AltDataSourcesNavigatorResponseDto()
                {
                    success = false,
                    message = new ErrorInfo()
                    {
                        Text = $"Источник данных: {id} не найден"
                    }
                };
            }

            // ConnectDataSourceAsync marks the source Connected and saves the session, so later
            // calls for the same id skip this block.
            if (ds.State != DataSourceState.Connected)
            {
                if (ds.Connection.ByWebService)
                {
                    m_serverCertificateValidator.AddTrustServerCertificates(ds.Connection.ServiceUrl);
                    // An empty product name is passed to the service-info request.
                    string productDllName = "";
                    using (var appService = m_serviceHelper.GetAppService(ds, true))
                    {
                        var serviceInfo = await m_serviceHelper.GetServiceInfoAsync(productDllName, appService, cancellationToken);
                        // A null PlatformVersion is treated as an incompatible service and ends
                        // the load before any connection attempt.
                        if (serviceInfo.PlatformVersion == null)
                        {
                            return new AltDataSourcesNavigatorResponseDto()
                            {
                                success = false,
                                message = ErrorManager.CreateError(new SoftException($"Источник [{ds.Name}:{id}] не подключен по причине: Версия сервиса несовместима с клиентом"),
                                    "", "", null, false, UserSession)
                            };
                        }
                        // The serialization format and authentication method reported by the
                        // service are stored on the source before ConnectDataSourceAsync runs.
                        ds.Connection.UseJsonSerialization = serviceInfo.UseJson;
                        ds.AuthenticationMethod = serviceInfo.AuthenticationMethod;
                    }
                }

                await ConnectDataSourceAsync(ds, cancellationToken);
            }
            var navId         = $"{ds.Id}:{ds.ComplexId}";
            // The navigator model is resolved for this source with an identifier built from its
            // complex mask and user name.
            var identifier    = new NavigatorIdentifier(ds.Connection.ComplexMask, ds.Connection.UserName);
            var navTreeModel  = m_navigationTreeModelProvider.ResolveModel(ds, identifier, cancellationToken);
            var data          = await navTreeModel.GetDataAsync(null, cancellationToken);
            // Every node in the tree is rewritten so that links from different sources stay
            // distinct. For example, node link "12" from source 4 of complex 7 becomes "4:7_12".
            // Each node also keeps a reference to its source.
            foreach (var nodeData in data.Tree.AllChildren.Nodes.Select(n => (NavigatorNode)n.Data))
            {
                nodeData.SelfLink = navId + "_" + nodeData.SelfLink;
                nodeData.RelID    = navId + "_" + nodeData.RelID;
                nodeData.DataSource = ds;
            }

            List<TreeNavigation.WebAccessNode> webNodes = null;

            // The SelfLink of each top-level node is then set to the bare source key, which
            // overwrites the prefixed value assigned just above.
            data.Tree.DirectChildren.Nodes.DoThanDispose(directChildrenNodes =>
            {
                foreach (var node in directChildrenNodes)
                {
                    node.Data.SelfLink = navId;
                }
            });

            // The top-level nodes are converted to web nodes for the response. webNodes stays null
            // if this action does not run.
            data.Tree.DirectChildren.Nodes.DoThanDispose(directChildrenNodes =>
            {
                webNodes = TreeNavigation.GetTree(directChildrenNodes);
            });

            return new AltDataSourcesNavigatorResponseDto()
            {
                success = true,
                data = webNodes
            };
        }
        catch (Exception e)
        {
            // ds is still null if the failure came before the lookup, so the message uses
            // null-conditional access and always includes the requested id.
            string info = $"[{ds?.Name}:{id}]";
            Logger.LogError(e, info);

            return new AltDataSourcesNavigatorResponseDto()
            {
                success = false,
                message = ErrorManager.CreateError(new SoftException(string.Format(LocalizableResources.AltDataSourcesController_LoadAdditionalNavigatorTree_Источник___0___1___не_подключен_по_причине___2_, ds?.Name, id, e.Message), e), "", "", null, false, UserSession)
            };
        }
    }

    private async Task ConnectDataSourceAsync(DataSource dataSource, CancellationToken cancellationToken = default)
    {
        // Credentials come from the session's main data source. Client id and password are always
        // copied, while the database user and password are copied only when
        // ConnectionSettings.ByWebService is false.
        var connectionSettings = UserSession.MainDataSource.Connection;
        // The model is resolved without a data source, and the target source is passed to its
        // ConnectDataSourceAsync call instead.
        var dsModel          = m_dataSourcesModelProvider.ResolveModel(null, null, null, cancellationToken);

        dataSource.Connection.ClientId = connectionSettings.ClientId;
        dataSource.Connection.Password   = connectionSettings.Password;
        dataSource.Connection.Title      = dataSource.Name;

        if (!dataSource.ConnectionSettings.ByWebService)
        {
            dataSource.Connection.DbUserName = connectionSettings.DbUserName;
            dataSource.Connection.DbPassword = connectionSettings.DbPassword;
        }
        
        await dsModel.ConnectDataSourceAsync(dataSource, cancellationToken);

        // State becomes Connected only after the connect call returns. If that call throws, the
        // source stays unconnected and the next load tries again.
        dataSource.State = DataSourceState.Connected;
        await UserSession.Save();
    }
}
