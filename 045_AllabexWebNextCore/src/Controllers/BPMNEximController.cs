/*
 * Handles BPMN import and export requests for an object code. Every export and import action first
 * runs the BPMN license check. Exports build a BPMNExportTaskModelIdentifier and pass it, with a
 * lazily created schema provider, to BPMNExportTaskModel. Router and XPDL imports read the
 * uploaded files from the request and turn each imported route into a DocumentEditOutcome with its
 * own negative link. They run BPMNDataPreparer on each outcome before returning identifier and
 * outcome pairs. A separate GET action returns a previously exported file by session id and file
 * name.
 */
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.WebNext.Core.BPMN;
using Allabex.WebNext.Core.Cache;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.WebNext.Core.EOD;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Core.Controllers
{
    public class BPMNEximController : BaseController<BPMNEximController, BPMNAdapter>
    {
        private readonly ISessionStorage m_sessionStorage;
        private readonly Func<string, ISchemaProvider> m_schemaProviderFactory;
        /// <summary>
        /// Holds the provider once it has been created; it stays null until SchemaProvider is first
        /// read.
        /// </summary>
        private ISchemaProvider? m_SchemaProvider = null;

        private ISchemaProvider SchemaProvider
        {
            get
            {
                // The factory is called at most once per controller instance, with SourceDocument,
                // and the result is reused by every later export and import in the same request.
                return m_SchemaProvider ??=
                    m_schemaProviderFactory(SourceDocument);
            }
        }

        public BPMNEximController(
            BPMNAdapter outcomeAdapter, 
            ILoggerFactory loggerFactory, 
            ISessionStorage sessionStorage,
            IUserSessionAccessor userSessionAccessor,  
            Func<string, ISchemaProvider> schemaProviderFactory) :
            base(outcomeAdapter, loggerFactory, userSessionAccessor)
        {
            m_sessionStorage = sessionStorage;
            m_schemaProviderFactory = schemaProviderFactory;
        }

        private async Task CheckLicenseKey(CancellationToken cancellationToken)
        {
            // A new verifier is built on each call, so nothing from an earlier check is reused.
            await new BPMNLicenseKeyVerifier(m_sessionStorage, OutcomeAdapter)
                .Check(UserSession, cancellationToken);
        }

        public async Task<object> ExportDict([FromBody] ObjCodeLinkValuesRequestDto requestDto, CancellationToken cancellationToken)
        {
            await CheckLicenseKey(cancellationToken);

            var exportModel = new BPMNExportTaskModel(UserSession);

            // Dictionary export always sets IsSingleFileExport, whatever number of links the
            // request carries.
            var identifier = new BPMNExportTaskModelIdentifier()
            {
                ObjCode = requestDto.objCode,
                Links = requestDto.values,
                Type = BPMNExport.xml,
                IsSingleFileExport = true
            };
            return await exportModel.ExportModelAsync(SchemaProvider, cancellationToken, identifier);
        }

        public async Task<object> ExportRouter([FromBody] ObjCodeLinkValuesRequestDto requestDto, CancellationToken cancellationToken)
        {
            await CheckLicenseKey(cancellationToken);

            var exportModel = new BPMNExportTaskModel(UserSession);

            // Single-file mode holds only when exactly one link is sent; three values, for
            // example, give a multi-file export.
            var identifier = new BPMNExportTaskModelIdentifier()
            {
                ObjCode = requestDto.objCode,
                Links = requestDto.values,
                Type = BPMNExport.powerBPMN,
                IsSingleFileExport = requestDto.values.Count == 1
            };
            return await exportModel.ExportModelAsync(SchemaProvider, cancellationToken, identifier);
        }

        public async Task<object> ExportXPDL([FromBody] ObjCodeLinkValuesRequestDto requestDto, CancellationToken cancellationToken)
        {
            await CheckLicenseKey(cancellationToken);

            var exportModel = new BPMNExportTaskModel(UserSession);

            // Uses the same single-file rule as the router export, but with the XPDL export type.
            var identifier = new BPMNExportTaskModelIdentifier()
            {
                ObjCode = requestDto.objCode,
                Links = requestDto.values,
                Type = BPMNExport.xpdl,
                IsSingleFileExport = requestDto.values.Count == 1
            };
            return await exportModel.ExportModelAsync(SchemaProvider, cancellationToken, identifier);
        }

        [HttpPost]
        public async Task<object> ImportDict(string objCode, CancellationToken cancellationToken)
        {
            await DoPreImportInitialization(cancellationToken);
            var importFiles = GetImportFiles();

            var importModel = new BPMNImportTaskModel(UserSession);
            // Every uploaded file is passed as one array under the dictionary type, together with
            // the object code from the query.
            return await importModel.ImportModelAsync(BPMNExport.dictionary, importFiles.ToArray(), objCode, cancellationToken);
        }

        [HttpPost]
        public async Task<ActionResult> ImportRouter(string objCode, CancellationToken cancellationToken)
        {
            await DoPreImportInitialization(cancellationToken);
            // The session is read once and shared by every BPMNDataPreparer created in the loop
            // below.
            var user = UserSession;
            var importFiles = GetImportFiles();

            var importModel = new BPMNImportTaskModel(UserSession);
            var result = await importModel.ImportRouterAsync(importFiles, objCode, cancellationToken);

            // A result holding only an empty-string key marks a failed import, so its value is
            // returned with a false flag and no routes are prepared.
            if (result.Count == 1 && result.ContainsKey(string.Empty))
            {
                return ActionResult((false, result[string.Empty]));
            }

            List<BPMNEximImportRouteResult> webResult = new List<BPMNEximImportRouteResult>();
            // Links count down from zero, so the first route gets "-1", the second "-2", and so
            // on, giving each route a distinct link.
            int link = 0;
            foreach (var (routeKey, htmlResult) in result)
            {
                string routeLink = (--link).ToString();
                var identifier = new BPMNIdentifier(objCode, routeLink, null);
                var outcome = new DocumentEditOutcome()
                {
                    Link = routeLink,
                    Data = (System.Data.DataSet)htmlResult.Data,
                };

                var dataPreparer = new BPMNDataPreparer(identifier, outcome, user);
                // The DataSet is prepared against the schema first; the link is set and the data
                // prepared only after that.
                await dataPreparer.PrepareOutcomeDataSet(SchemaProvider, cancellationToken);
                dataPreparer.SetOutcomeLink(routeLink);
                dataPreparer.PrepareData();

                webResult.Add(new BPMNEximImportRouteResult()
                {
                    identifier = identifier,
                    outcome = outcome,
                });
            }

            // Success is reported as a true flag paired with the list of prepared routes.
            return ActionResult((true, webResult));
        }

        [HttpPost]
        public async Task<object> ImportXPDL(string objCode, CancellationToken cancellationToken)
        {
            await DoPreImportInitialization(cancellationToken);

            var importFiles = GetImportFiles();

            var importModel = new BPMNImportTaskModel(UserSession);
            var routes = await importModel.ImportXPDLAsync(importFiles);

            // The loader runs once with link "-1", and its outcome DataSet then serves as the
            // template for every XPDL route.
            var loader = new BPMNLoader(new Allabex.Core.Data.AdapterProxy<BPMNAdapter>(() => OutcomeAdapter), SchemaProvider, UserSession, new BPMNIdentifier(objCode, "-1", null));
            var loadResult = await loader.Load(cancellationToken);

            int link = 0;
            List<BPMNEximImportRouteResult> webResult = new List<BPMNEximImportRouteResult>();
            foreach (var route in routes)
            {
                string routeLink = (--link).ToString();

                // DataSet.Clone copies tables, columns and constraints but no rows, so each route
                // starts from an empty copy of the loaded structure.
                var dataSet = ((RelationalOutcome)loadResult.Outcome).Data.Clone();

                BPMNXPDLRouteConverter.FillOutcome(route, dataSet);

                var identifier = new BPMNIdentifier(objCode, routeLink, null);
                var outcome = new DocumentEditOutcome()
                {
                    Link = routeLink,
                    Data = dataSet,
                };

                var dataPreparer = new BPMNDataPreparer(identifier, outcome, UserSession);
                // Unlike the router import, PrepareOutcomeDataSet is not called here; the
                // structure already comes from the loaded template.
                dataPreparer.SetOutcomeLink(routeLink);
                dataPreparer.PrepareData();

                webResult.Add(new BPMNEximImportRouteResult()
                {
                    identifier = identifier,
                    outcome = outcome,
                });
            }

            // The list is returned without a success flag, unlike in ImportRouter.
            return ActionResult(webResult);
        }

        private async Task DoPreImportInitialization(CancellationToken cancellationToken)
        {
            // TryGetAuthUser runs before the license check, so both imports share this order.
            TryGetAuthUser();
            await CheckLicenseKey(cancellationToken);
        }

        private Microsoft.AspNetCore.Http.IFormFile[] GetImportFiles()
        {
            var files = TryGetFilesFromRequest();
            // A null or empty file collection stops the import with a plain Exception before any
            // model is created.
            if (files == null || files.Count == 0)
            {
                throw new Exception();
            }
            return files.ToArray();
        }

        [HttpGet("{controller}/DownloadExportFile")]
        public async Task<IActionResult> DownloadExportFile(
            [FromQuery] string sessionId,
            [FromQuery] string fileName,
            CancellationToken cancellationToken)
        {
            try
            {
                var emailAddressModel = new EODDownloadModel(Logger, fileName, sessionId);

                // An invalid file name and session id combination gives a 404 instead of an
                // attempt to read the file.
                if (!emailAddressModel.IsValid())
                {
                    return NotFound("Файл не найден");
                }

                return await emailAddressModel.GetFileAsync(cancellationToken);
            }
            catch (Exception e)
            {
                await CreateAndLogError(e, "Ошибка выполнения операции");
                // Any failure is logged first and then reported as status 410 carrying the
                // exception message.
                return StatusCode(410, e.Message);
            }
        }

        /// <summary>
        /// Returned once per imported route, pairing the negative-link identifier with its prepared
        /// outcome.
        /// </summary>
        public class BPMNEximImportRouteResult
        {
            public BPMNIdentifier identifier;
            public DocumentEditOutcome outcome;
        }
    }
}
