/*
 * An ASP.NET Core controller, limited by the "IsSysAdmin" session check, through which a client
 * reads, starts, stops, deletes and downloads SQL trace files. Most actions resolve a
 * SqlTraceFileModel for the request's data source, copy the trace outcome from the request body
 * into the model and delegate to it. Delete instead calls the adapter through AdapterProxy.
 * SaveFile builds its data source from a caller-supplied key and returns the model's Base64 result
 * as a file.
 */
using Allabex.Core.DomainModels.Abstract;
using Allabex.DbClient.Interfaces;
using Allabex.DbAdmin.DomainModels;
using Allabex.DbAdmin.DomainObjects;
using Allabex.DbAdmin.DomainObjects.Adapters;
using Allabex.WebNext.Core;
using Allabex.WebNext.Core.Cache;
using Allabex.WebNext.Core.Controllers;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.WebNext.DbAdmin.Dto;
using System.IO;

namespace Allabex.WebNext.DbAdmin.Controllers
{
    [UserSessionIsAuthorized("IsSysAdmin")]
    public class SqlTraceFileController : BaseController<SqlTraceFileAdapter>
    {
        private readonly ModelProvider<SqlTraceFileModel> m_modelProviderSqlTrace;
        private readonly ISessionStorage m_sessionStorage;

        public SqlTraceFileController(ModelProvider<SqlTraceFileModel> modelProviderSqlTrace, IProxy<SqlTraceFileAdapter> adapterProxy, ILoggerFactory loggerFactory,
           ISessionStorage sessionStorage, IUserSessionAccessor userSessionAccessor)
            : base(adapterProxy, loggerFactory, userSessionAccessor)
        {
            m_modelProviderSqlTrace = modelProviderSqlTrace;
            m_sessionStorage = sessionStorage;
        }

        /// <summary>
        /// Reads the current trace outcome from the model without setting one first.
        /// </summary>
        public async Task<SqlTraceFileOutcome> LoadOutcome(CancellationToken cancellationToken)
        {
            var model = m_modelProviderSqlTrace.ResolveModel(DataSource, null, null, cancellationToken);
            return await model.GetDataAsync(null, cancellationToken);
        }
        public async Task<object> Start([FromBody] SqlTraceFileOutcomeRequestDto requestDto, CancellationToken cancellationToken)
        {
            var model = m_modelProviderSqlTrace.ResolveModel(DataSource, null, null, cancellationToken);
            // The outcome has to be on the model before StartAsync runs, because the model is
            // resolved fresh for each request.
            model.Outcome = requestDto.outcome;
            return await model.StartAsync(cancellationToken);
        }
        public async Task<QueryResult> Stop([FromBody] SqlTraceFileOutcomeRequestDto requestDto, CancellationToken cancellationToken)
        {
            QueryResult result = new QueryResult();
            // With no outcome in the body nothing is stopped, yet an empty QueryResult is still
            // returned, so the caller sees success.
            if (requestDto.outcome != null)
            {
                var model = m_modelProviderSqlTrace.ResolveModel(DataSource, null, null, cancellationToken);
                model.Outcome = requestDto.outcome;
                await model.StopAsync(cancellationToken);
            }
            return result;
        }
        public async Task<QueryResult> Delete([FromBody] SqlTraceFileOutcomeRequestDto requestDto, CancellationToken cancellationToken)
        {
            // Like Stop, a missing outcome silently skips the work and still returns an empty
            // result.
            if (requestDto.outcome != null)
            {
                var arguments = new CommandArguments(DataSource);

                // Only the outcome's TracingFile is passed to the adapter to name the trace to
                // delete.
                await AdapterProxy.ExecuteAsync((a) => a.DeleteAsync(arguments, requestDto.outcome.TracingFile, cancellationToken), cancellationToken);
            }
            return new QueryResult();
        }

        public async Task<ActionResult> SaveFile(string key, string file, CancellationToken cancellationToken)
        {
            // A null or empty file name gets a 400 before any model or disk work.
            if (string.IsNullOrEmpty(file))
            {
                return BadRequest();
            }

            string fileExtension = "zip";
            // The GUID name keeps concurrent exports from overwriting each other in the shared
            // unloads folder. It is also sent as the download name.
            string filename = $"{Guid.NewGuid()}.{fileExtension}";
            string filePath = Path.Combine(PathProvider.CommonPhysicalUnloads(), filename);
            SqlTraceFileOutcome outcome = new SqlTraceFileOutcome { TracingFile = file };
            // The data source comes from the session's data source, ClientId, the key and session
            // storage, not from the DataSource property.
            var dataSource = Utils.DataCa(UserSession.DataSource, ClientId, key, m_sessionStorage);
            var model = m_modelProviderSqlTrace.ResolveModel(dataSource, null, null, cancellationToken);
            model.Outcome = outcome;
            var result = await model.SaveFileAsync(filePath, cancellationToken);

            // If Message is not valid Base64, Convert.FromBase64String throws FormatException.
            return File(Convert.FromBase64String(result.Message), "application/octet-stream", filename);
        }
    }
}
