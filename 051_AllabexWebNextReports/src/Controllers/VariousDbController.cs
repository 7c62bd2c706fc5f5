/*
 * Serves list and variant lookups for reports built over several databases. GetList loads the
 * report's outcome through the adapter proxy, expects exactly one table of server/db rows, and
 * hands it to MergeVariants, which turns each row into a VariousDbItem. When the request carries a
 * query code and outcome databases, each row whose matching database has a positive variant link
 * gets its variant code and name from the private GetVariants. That helper builds a data source
 * for the row's database from the user session and injected services, then runs the variant query
 * there; the public GetVariants endpoint exposes it directly.
 */
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects.Report;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.Core;
using Allabex.Core.WebNext.Models.Error;
using Allabex.DbClient;
using Allabex.Reports.DomainObjects;
using Allabex.Reports.DomainObjects.Adapters;
using Allabex.Reports.DomainObjects.OutcomeIdentifiers;
using Allabex.Services.Common.SslPolicy;
using Allabex.WebNext.Reports.Dto.VariousDB;
using Allabex.WebNext.Reports.Utils;
using Allabex.Webservice.Client;
using Microsoft.AspNetCore.Mvc;
using System.Data;
using System.Diagnostics;

namespace Allabex.WebNext.Reports.Controllers
{
    public class VariousDbController : BaseAdapterController<PrintFromVariousDBAdapter>
    {
        /// <summary>
        /// Hidden from debugger variable windows, like the fields below; these injected services
        /// are used only by the private GetVariants to reach another database.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly RegistrationModel _registrationModel;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ServiceHelper _serviceHelper;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IServerCertificateValidator _serverCertificateValidator;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IContextExecutor<IProxy<PrintFromVariousDBAdapter>> _printFromVariousDbProxyFactory;

        public VariousDbController(
            AdapterControllerDeps<PrintFromVariousDBAdapter> deps,
            RegistrationModel registrationModel,
            ServiceHelper serviceHelper,
            IServerCertificateValidator serverCertificateValidator,
            IContextExecutor<IProxy<PrintFromVariousDBAdapter>> printFromVariousDbProxyFactory) : base(deps)
        {
            _registrationModel = registrationModel;
            _serviceHelper = serviceHelper;
            _serverCertificateValidator = serverCertificateValidator;
            _printFromVariousDbProxyFactory = printFromVariousDbProxyFactory;
        }

        public async Task<ActionResult<Dto.VariousDbDto>> GetList([FromBody] VDBGetListRequestDto requestDto, CancellationToken cancellationToken = default)
        {
            // An invalid body returns the model state error before any proxy call.
            if (ModelState.IsValid == false)
            {
                return ModelStateError();
            }

            ReportVariantIdentifier reportVariantIdentifier = requestDto.identifier;

            RelationalOutcome res = await AdapterProxy.ExecuteAsync(
                a => a.LoadOutcomeAsync(reportVariantIdentifier, cancellationToken),
                cancellationToken);
            // A null outcome, null data or any table count other than one makes this comparison
            // true, so the response is a success with an empty list, not an error.
            if (res?.Data?.Tables.Count != 1)
            {
                return ProxyStoreResponse<List<VariousDbItem>, ErrorInformation, Dto.VariousDbDto>.CreateSuccessResponse(new List<VariousDbItem>());
            }

            DataTable dt = res.Data?.Tables[0];
            Dto.VariousDbDto mergeResDto = await MergeVariants(dt, reportVariantIdentifier, requestDto.squeryCode,
                requestDto.outcomeDataBases, cancellationToken);
            return mergeResDto;
        }

        /// <summary>
        /// Produces one item per table row, in row order; each lookup is awaited in turn, so N
        /// matched rows cost N sequential remote calls.
        /// </summary>
        private async Task<Dto.VariousDbDto> MergeVariants(DataTable table, ReportVariantIdentifier identifier, string squeryCode, IReadOnlyCollection<ReportObjectDataBase> outcomeDataBases, CancellationToken cancellationToken = default)
        {
            List<VariousDbItem> res = new List<VariousDbItem>();
            // Needs both a non-empty database list and a query code; otherwise items carry only
            // what the row gives.
            bool merge = outcomeDataBases?.Count > 0 && !string.IsNullOrEmpty(squeryCode);
            foreach (DataRow row in table.Rows)
            {
                VariousDbItem vdb = new VariousDbItem(row, (ConnectionSettings)null);
                if (merge)
                {
                    // Matches by case-sensitive string equality of ServerName and DbName against
                    // the row's server and db cells; the first match wins.
                    ReportObjectDataBase? ro = outcomeDataBases.FirstOrDefault(d => d.ServerName.Equals(row["server"]) && d.DbName.Equals(row["db"]));
                    if (ro is { VarLink: > 0 })
                    {
                        vdb.VariantLink = ro.VarLink;
                        bool reset = false;
                        try
                        {
                            var variantsDto = await GetVariants(vdb, squeryCode, identifier.IsMaket, cancellationToken);
                            if (variantsDto.success)
                            {
                                // Filter expression on the link column, e.g. VariantLink 7 gives
                                // "link = 7"; a null data table makes this throw, and the catch
                                // turns that into a reset.
                                var rows = variantsDto.data.Select($"link = {vdb.VariantLink}");
                                if (rows.Any())
                                {
                                    // If several rows share the link, only the first is used.
                                    vdb.VariantCode = rows[0]["code"].ToString();
                                    vdb.VariantName = rows[0]["name"].ToString();
                                }
                                else
                                {
                                    reset = true;
                                }
                            }
                        }
                        catch (Exception)
                        {
                            reset = true;
                        }

                        // A link missing from the remote list, or a thrown error, leaves the item
                        // with link -1 and no code or name, so it is not shown as linked.
                        if (reset)
                        {
                            vdb.VariantLink = -1;
                            vdb.VariantCode = null;
                            vdb.VariantName = null;
                        }
                    }
                }

                res.Add(vdb);
            }

            return ProxyStoreResponse<List<VariousDbItem>, ErrorInformation, Dto.VariousDbDto>.CreateSuccessResponse(res);
        }

        /// <summary>
        /// Returns a DTO instead of throwing: any failure while building the data source or
        /// querying yields success false, null data and a WebErrorHelper message for the exception.
        /// </summary>
        private async Task<Dto.VariousDbVariantsDto> GetVariants(VariousDbItem variousDbItem, string squeryCode, bool isMaket = true, CancellationToken cancellationToken = default)
        {
            try
            {
                DataSource variantsDataSource = await VariousDbHelper.GetDataSourceAsync(UserSession.ConnectionSettings,
                    _registrationModel,
                    variousDbItem,
                    _serviceHelper,
                    _serverCertificateValidator,
                    cancellationToken);
                // Done before the proxy call so the variant query runs with licensing disabled on
                // this connection.
                variantsDataSource.ConnectionSettings.DisableLicensing();

                RelationalOutcome variantsResult = await _printFromVariousDbProxyFactory.ExecuteAsync(
                    variantsDataSource,
                    proxy => proxy.ExecuteAsync(
                        a => a.GetVariantsAsync(squeryCode, isMaket, cancellationToken),
                        cancellationToken));

                // Only the first result table is returned; no tables gives null data, and success
                // is not set here.
                return new Dto.VariousDbVariantsDto
                {
                    data = variantsResult.Data.Tables.Count > 0 ? variantsResult.Data.Tables[0] : null,
                };
            }
            catch (Exception e)
            {
                return new Dto.VariousDbVariantsDto
                {
                    data = null,
                    message = WebErrorHelper.CreateError(e, "", "", (WebApplicationContext)null, false, UserSession),
                    success = false,
                };
            }
        }

        /// <summary>
        /// Endpoint over the helper above; a missing isMaket counts as true.
        /// </summary>
        public async Task<ActionResult<Dto.VariousDbVariantsDto>> GetVariants([FromBody] VDBGetVariantsRequestDto requestDto,
            CancellationToken cancellationToken)
        {
            if (ModelState.IsValid == false)
            {
                return ModelStateError();
            }

            var dto = await GetVariants(requestDto.variousDbItem, requestDto.squeryCode, requestDto.isMaket ?? true, cancellationToken);

            return dto;
        }
    }
}
