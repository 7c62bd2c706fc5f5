/*
 * Runs per-client SQL tracing over the shared store SingletonSqlTrace.Source, keyed by
 * BuildTraceId. Init or InitCacheTrace creates and stores a model and identifier under that key.
 * Start reuses or creates them, starts the trace and hooks FlushData to the sniffer's QuerySniffed
 * event. Stop, Clean and Reconfigure act on the stored model. FlushData walks every stored key,
 * turns finished queries into DTOs through GetData and pushes them to the client's SignalR proxy,
 * dropping traces whose client has no proxy. After each start, stop or reconfigure, SetSniffFlag
 * copies the model's sniff mode into the user session. Save writes posted rows to a file.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.Data.SqlTrace;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.SQLAdmin;
using Allabex.WebNext.ListCache.Models;
using Allabex.Core.SqlTrace;
using Allabex.Core.Web;
using Allabex.DbClient;
using Allabex.DbClient.Caching;
using Allabex.DbClient.DbCommands;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.WebNext.Core.Dto.Response;
using Allabex.WebNext.Core.Hubs;
using Allabex.WebNext.Core.Hubs.Dto;
using Allabex.WebNext.Core.Services;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Net.Http.Headers;
using Newtonsoft.Json;
using FileActionResult = Allabex.Core.WebNext.Models.FileActionResult;

namespace Allabex.WebNext.Core.Controllers
{
    public class SQLTraceController : BaseController
    {
        private readonly SqlCacheSettings m_sqlCacheSettings;
        private readonly ListCacheSettings m_listCacheSettings;
        private readonly DbAccessProvider m_dbAccessProvider;
        /// <summary>
        /// Shared event source: StartTrace subscribes FlushData to it, and Clean and FlushData
        /// clear it once the store holds no traces.
        /// </summary>
        private readonly IQueryResultSniffer m_queryResultSniffer;
        private readonly IScopedSqlTraceModelFactory m_scopedSqlTraceModelFactory;

        /// <summary>
        /// Used only by GetData to mark a query as a cache query when its database matches this
        /// connection's database.
        /// </summary>
        private ConnectionSettings CacheConnectionSettings => m_sqlCacheSettings.ConnectionSettings;
        /// <summary>
        /// Recomputed on each access from the list cache settings; the null-conditional yields null
        /// when GetSqlCacheSettings returns null.
        /// </summary>
        private ConnectionSettings ListCacheConnectionSettings =>
            m_listCacheSettings.GetSqlCacheSettings(m_dbAccessProvider)?.ConnectionSettings;

        public SQLTraceController(
            IQueryResultSniffer queryResultSniffer,
            SqlCacheSettings sqlCacheSettings,
            ListCacheSettings listCacheSettings,
            DbAccessProvider dbAccessProvider,
            IScopedSqlTraceModelFactory scopedSqlTraceModelFactory,
            ILoggerFactory loggerFactory,
            IUserSessionAccessor userSessionAccessor) :
                base(loggerFactory, userSessionAccessor)
        {
            m_sqlCacheSettings = sqlCacheSettings;
            m_listCacheSettings = listCacheSettings;
            m_dbAccessProvider = dbAccessProvider;
            m_queryResultSniffer = queryResultSniffer;
            m_scopedSqlTraceModelFactory = scopedSqlTraceModelFactory;
        }

        /// <summary>
        /// Overwrites the identifier's data source type, database, server, user and client app id
        /// with the data source's values before the factory builds the model. The caller's
        /// identifier object is changed in place, and callers store that same object with
        /// SetIdentifier.
        /// </summary>
        private IOwned<SqlTraceModel> GetOwnedModel(DataSource dataSource, SqlTraceIdentifier identifier)
        {
            identifier.DataSourceType = dataSource.Connection.DataSourceType;
            identifier.DatabaseName = dataSource.Connection.DataBase;
            identifier.ServerName = dataSource.Connection.Server;
            identifier.UserName = dataSource.Connection.UserName;
            identifier.ClientAppId = dataSource.ClientAppId;

            return m_scopedSqlTraceModelFactory.CreateModel(dataSource, identifier);
        }

        /// <summary>
        /// Инициализация трассировщика для кэш-подключения
        /// </summary>
        public object InitCacheTrace(string gid)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            var connectionSettings = m_sqlCacheSettings.ConnectionSettings;
            // The user's client app id is written onto the cache connection settings before the
            // cache data source is built from them.
            connectionSettings.ClientAppId = UserSession.СlientAppId;
            // The name "DataCache" is what SetSniffFlag checks to write the sniff mode to
            // DataCacheSniffMode instead of the session connection.
            var cacheDataSource = new DataSource(connectionSettings) { Name = "DataCache" };

            return Init(gid, cacheDataSource);
        }

        /// <summary>
        /// Инициализация трассировщика SQL
        /// </summary>
        public object Init(string gid)
        {
            return !ModelState.IsValid ? ModelStateError() : Init(gid, UserSession.DataSource);
        }

        private object Init(string gid, DataSource dataSource)
        {
            // With gid "abc" and ClientId "c1" the key is "abc:c1"; with an empty gid it is just
            // "c1".
            string id = BuildTraceId(gid);

            SqlTraceIdentifier identifier = new SqlTraceIdentifier()
            {
                ClientAppId = UserSession.СlientAppId,
                IsRemote = true
            };


            IOwned<SqlTraceModel> ownedModel = GetOwnedModel(dataSource, identifier);

            // Model and identifier go into the store under the same key, which StartTrace, Stop,
            // Reconfigure and Save later read.
            SingletonSqlTrace.Source.SetModel(id, ownedModel);
            SingletonSqlTrace.Source.SetIdentifier(id, identifier);

            return new OkResponseDto<bool>(true);
        }

        /// <summary>
        /// Старт трассировщика
        /// </summary>
        public async Task<object> Start(string gid, bool? withResults, bool? showHidden)
        {
            return ModelState.IsValid
                ? await StartTrace(gid, withResults, showHidden)
                : ModelStateError();
        }

        private async Task<object> StartTrace(
            string gid,
            bool? withResults,
            bool? showHidden,
            SqlTraceIdentifier identifier = null,
            DataSource userdb = null)
        {
            // Without an explicit data source the session's own connection is traced; this only
            // matters when no model is stored yet.
            userdb ??= UserSession.DataSource;
            string ids = BuildTraceId(gid);
            SqlTraceModel model = SingletonSqlTrace.Source.GetModel(ids);

            // An identifier passed in wins over the stored one; only when both are null is a new
            // remote identifier created below.
            identifier ??= SingletonSqlTrace.Source.GetIdentifier(ids);
            if (identifier == null || model == null)
            {
                identifier ??= new SqlTraceIdentifier()
                {
                    ClientAppId = UserSession.СlientAppId,
                    IsRemote = true,
                };
            }

            // Stored again even when it came from the store, so a freshly created identifier is
            // kept for later Reconfigure calls.
            SingletonSqlTrace.Source.SetIdentifier(ids, identifier);

            // No prior Init for this key: the model is built here from the data source and stored,
            // so Start alone is enough to begin a trace.
            if (model == null)
            {
                IOwned<SqlTraceModel> ownedModel = GetOwnedModel(userdb, identifier);
                model = ownedModel.Value;

                SingletonSqlTrace.Source.SetModel(ids, ownedModel);
            }

            await model.StartTraceAsync();

            await ChangeSniffMode(model, withResults, showHidden);

            // The check keeps FlushData from being added to QuerySniffed a second time when
            // another trace has already subscribed.
            if (!m_queryResultSniffer.IsExistEventsQuerySniffed())
            {
                m_queryResultSniffer.QuerySniffed += FlushData;
            }

            SetSniffFlag(model);

            return m_queryResultSniffer.GetSniffMode(identifier);
        }

        /// <summary>
        /// Runs on each QuerySniffed event for every stored trace key, not only the caller's.
        /// </summary>
        private async void FlushData(object sender, EventArgs args)
        {
            foreach (string key in SingletonSqlTrace.Source.Clients)
            {
                // For "abc:c1" the gid is "abc"; for a key without a colon such as "c1" the gid
                // equals the whole key.
                string gid = key.Split(':')[0];
                SqlTraceModel model = SingletonSqlTrace.Source.GetModel(key);
                if (model == null)
                {
                    // A key with no model ends the whole pass, so keys after it get nothing in
                    // this event.
                    break;
                }

                Dictionary<int, SniffedQueryResultDto> result;
                if ((result = await GetData(model)) == null || result.Count == 0)
                {
                    continue;
                }

                // For "abc:c1" the client id is "c1"; for "c1" it is "c1" as well, matching the
                // ClientId part that BuildTraceId appends.
                string clientId = key.Split(':').Length > 1 ? key.Split(':')[1] : key.Split(':')[0];

                IClientProxy clientProxy = SignalRHub.GetClientProxy(clientId);
                // If no SignalR connection exists for the client, its trace is removed by its key: the flush
                // runs in the request whose command ended, not in the one that started the trace.
                if (clientProxy == null)
                {
                    await model.StopTraceAsync();
                    SingletonSqlTrace.Source.DeleteModelFromStorage(key);
                    // When the last trace is gone, the sniffer's subscriptions are cleared, so the
                    // next StartTrace subscribes again.
                    if (SingletonSqlTrace.Source.Count == 0)
                    {
                        m_queryResultSniffer.ClearQuerySniffed();
                    }
                    continue;
                }
                // The rows go out under the method name "SQLTrace" together with the gid taken
                // from the key.
                await clientProxy.SendAsync("SQLTrace", result.Copy(), gid);
            }
        }

        /// <summary>
        /// Остановка трассировки запросов
        /// </summary>
        public async Task<object> Stop(string gid)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            await StopModel(gid);
            return new OkResponseDto<bool>(true);
        }

        private async Task<string> StopModel(string gid)
        {
            // Same key rule as BuildTraceId. Returns null when nothing is stored under the key;
            // Clean passes that value on to the store.
            string ids = string.IsNullOrEmpty(gid) ? ClientId : BuildTraceId(gid);
            SqlTraceModel model = SingletonSqlTrace.Source.GetModel(ids);
            if (model == null)
            {
                return null;
            }

            await model.StopTraceAsync();
            SetSniffFlag(model);

            return ids;
        }

        /// <summary>
        /// Copies the model's current sniff mode into the user session, blocking on
        /// SetLastCheckLicense after each write.
        /// </summary>
        private void SetSniffFlag(SqlTraceModel model)
        {
            if ("DataCache".Equals(model.DataSource.Name))
            {
                UserSession.DataCacheSniffMode = model.SniffMode;
                UserSession.SetLastCheckLicense(DateTime.Now).Wait();
            }
            else
            {
                ConnectionSettings connection = UserSession.DataSource.Connection;
                connection.SniffMode = model.SniffMode;
                UserSession.SetLastCheckLicense(DateTime.Now).Wait();
            }
        }

        /// <summary>
        /// Полное удаление трассировщика запросов
        /// </summary>
        public async Task<object> Clean(string gid)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            // The model is stopped before it is removed from the store, and the sniffer is cleared
            // once no traces remain.
            string ids = await StopModel(gid);
            SingletonSqlTrace.Source.DeleteModelFromStorage(ids);

            if (SingletonSqlTrace.Source.Count == 0)
            {
                m_queryResultSniffer.ClearQuerySniffed();
            }

            return new OkResponseDto<bool>(true);
        }

        /// <summary>
        /// Resets QueryResults to an empty dictionary before UpdateTraceAsync, so the loop sees
        /// only what the update puts there. Returns null if the semaphore cannot be taken at once;
        /// otherwise returns finished queries keyed as in QueryResults.
        /// </summary>
        private async Task<Dictionary<int, SniffedQueryResultDto>> GetData(SqlTraceModel model)
        {
            model.QueryResults = new ConcurrentDictionary<int, SniffedQueryResult>();

            await model.UpdateTraceAsync(null);

            var result = new Dictionary<int, SniffedQueryResultDto>();
            SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1);
            try
            {
                // A zero timeout makes WaitAsync return false at once instead of waiting.
                if (! await semaphoreSlim.WaitAsync(0))
                {
                    return null;
                }

                try
                {
                    foreach ((int key, SniffedQueryResult query) in model.QueryResults)
                    {
                        // Если в момент вызова не успел закончиться ни 1 запрос - не выдаем ничего,
                        // дабы не перегружать сокет ненужными / не записанными до конца\затертыми данными
                        if (query == null)
                        {
                            continue;
                        }

                        // DateTime defaults to 1 January of year 1, so year 1 means the end time
                        // was never set and the query is still running.
                        if (query.EndUtcTime.Year == 1)
                        {
                            continue;
                        }

                        var queryDto = new SniffedQueryResultDto
                        {
                            QueryNumber = query.QueryNumber,
                            AppName = query.AppName,
                            CommandText = query.CommandText,
                            ErrorMessage = query.ErrorMessage,
                            InfoMessages = query.InfoMessages,
                            ParameterValues = (Dictionary<string, object>)query.ParameterValues,
                            ReturnedDataSet = query.ReturnedDataSet,
                            ServerName = query.ServerName,
                            BeginUtcTime = query.BeginUtcTime,
                            EndUtcTime = query.EndUtcTime,
                            DataBaseName = query.DataBaseName,
                            QueryText = query.CommandText.GetQuerySummary(),
                            UserName = query.UserName,
                            DataSourceType = query.DataSourceType,
                            IsCache = query.DataBaseName.Equals(CacheConnectionSettings.DataBase) ||
                                      query.DataBaseName.Equals(ListCacheConnectionSettings.DataBase)
                        };

                        result.Add(key, queryDto);
                    }
                }
                catch
                {
                    // Any exception while building the DTOs ends the loop and returns the entries
                    // added before it.
                    return result;
                }
                finally
                {
                    // Released before the outer finally disposes the semaphore.
                    semaphoreSlim.Release();
                }
            }
            finally
            {
                semaphoreSlim?.Dispose();
            }

            return result;
        }

        /// <summary>
        /// Переконфигурация параметров трассировщика для активной трассы
        /// </summary>
        public async Task<object> Reconfigure(string gid, bool? withResults, bool? showHidden)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            // Unlike StopModel, an empty gid falls back to ClientId only through BuildTraceId;
            // with no stored model the action returns null.
            string traceId = BuildTraceId(gid);
            SqlTraceModel model = SingletonSqlTrace.Source.GetModel(traceId);
            if (model == null)
            {
                return null;
            }

            await ChangeSniffMode(model, withResults, showHidden);
            SqlTraceIdentifier identifier = SingletonSqlTrace.Source.GetIdentifier(traceId);

            SetSniffFlag(model);

            return m_queryResultSniffer.GetSniffMode(identifier);
        }

        /// <summary>
        /// A null flag or a flag equal to the current mode leaves that setting untouched, so only
        /// real changes reach the model.
        /// </summary>
        private static async Task ChangeSniffMode(
            SqlTraceModel model,
            bool? withResults,
            bool? showHidden)
        {
            if (withResults.HasValue && withResults.Value != model.SniffMode.WithResults)
            {
                await model.ChangeResultsModeAsync(withResults.Value);
            }

            if (showHidden.HasValue && showHidden.Value != model.SniffMode.ShowHidden)
            {
                await model.ChangeHiddenModeAsync(showHidden.Value);
            }
        }

        /// <summary>
        /// Сохранение данных выделенного запроса в файл
        /// </summary>
        [HttpPost]
        public IActionResult Save([FromBody] SQLTraceSaveRequestDto requestDto)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            string ids = BuildTraceId(requestDto.gid);
            SqlTraceModel model = SingletonSqlTrace.Source.GetModel(ids);
            if (model == null)
            {
                // Save needs a model stored by Init or Start under the same key, otherwise status
                // 510 is returned.
                return StatusCode(510, "Трассировщик должен быть проиницилазирован");
            }

            ConcurrentDictionary<int, SniffedQueryResult> queries =
                JsonConvert.DeserializeObject<ConcurrentDictionary<int, SniffedQueryResult>>(requestDto.traceJson);

            try
            {
                // Each save gets a new GUID file name in the unloads folder, with ".xml" or
                // ".trace" chosen by the request's xml flag.
                string filePath = Path.Combine(PathProvider.CommonPhysicalUnloads(), Guid.NewGuid() + (requestDto.xml ? ".xml" : ".trace"));

                // The posted rows replace the model's results, so the file holds what the client
                // sent and not the live trace.
                model.QueryResults = queries;

                if (!requestDto.xml)
                {
                    model.SaveTraceToFile(filePath, null);
                }
                else
                {
                    // XML export writes only the row under key 0; if that key is absent the
                    // indexer throws KeyNotFoundException and the catch returns 410.
                    model.SaveResultToXml(filePath, queries[0]);
                }

                string mime = MimeTypes.GetMimeType2("trace");

                return new FileActionResult(filePath, Path.GetFileName(filePath), mime, Logger);
            }
            catch (Exception e)
            {
                return StatusCode(410, e);
            }
        }

        private string BuildTraceId(string gid) => string.IsNullOrEmpty(gid) ? ClientId : gid + ":" + ClientId;
    }
}
