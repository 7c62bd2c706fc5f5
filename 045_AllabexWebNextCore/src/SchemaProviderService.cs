/*
 * Loads document list, edit and settings schemas for the current user session from a remote schema
 * service set by ServiceSchemaURL, and caches them in shared static dictionaries. The public
 * getters build a cache key from the session's server, database and user plus the request values,
 * then hand off to GetSchemaInner. GetSchemaInner asks ManageMemoryCache whether a cached copy can
 * answer; otherwise it posts a form through GetFromService and stores the reply with SaveCache.
 * Toolbars go straight to the service without caching. Column-name helpers and object
 * initialisation build on the settings schema, while the main menu and document access use the
 * injected proxies.
 */
#nullable enable
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.DomainObjects.OutcomeFilters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Services.Common.Proxy;
using Allabex.Services.Common.SslPolicy;
using Allabex.Utilities.Serialization;
using Allabex.WebNext.Core.Cache;
using Allabex.Webservice.Client;
using Allabex.WebNext.Core.Core;
using Allabex.WebNext.Core.Dto;
using Allabex.WebNext.Core.Models;

namespace Allabex.WebNext.Core
{
    public class SchemaProviderService : ISchemaProvider
    {
        private readonly IProxy<MainMenuAdapter> m_mainMenuProxy;
        private readonly IProxy<SettingsAdapter> m_settingsProxy;
        private readonly IServerCertificateValidator m_serverCertificateValidator;
        /// <summary>
        /// Taken once from the accessor at construction, so every cache key and service request
        /// made by this instance uses that same session.
        /// </summary>
        private readonly UserSession m_userSession;
        private readonly ProxyProvider m_proxyProvider;

        public SchemaProviderService(IUserSessionAccessor userSessionAccessor, IProxy<MainMenuAdapter> mainMenuProxy, IProxy<SettingsAdapter> settingsProxy, IServerCertificateValidator serverCertificateValidator, ProxyProvider proxyProvider)
        {
            m_mainMenuProxy = mainMenuProxy;
            m_settingsProxy = settingsProxy;
            m_serverCertificateValidator = serverCertificateValidator;
            m_userSession = userSessionAccessor.UserSession;
            m_proxyProvider = proxyProvider;
        }

        private static string BaseServiceSchemaUrl
        {
            // Strips slashes from both ends of the setting and appends exactly one, so
            // "/svc/schema" and "svc/schema/" both become "svc/schema/"; an empty or missing
            // setting gives an empty string.
            get => string.IsNullOrEmpty(CustomSettings<SystemSettings, PlatformConfigSection>.Config.Settings["ServiceSchemaURL"])
                ? string.Empty
                : CustomSettings<SystemSettings, PlatformConfigSection>.Config.Settings["ServiceSchemaURL"].Trim('/') + "/";
        }

        /// <summary>
        /// GetSchemaInner refuses to contact the service when this is false, so schema loading then
        /// depends entirely on the memory cache.
        /// </summary>
        private static bool IsServiceUsed
        {
            get => !string.IsNullOrEmpty(BaseServiceSchemaUrl);
        }

        /// <summary>
        /// Stores a freshly received outcome under the key, replacing any existing entry.
        /// </summary>
        private static void SaveCache<TOutcome>(TOutcome outcome, string key, IDictionary<string, TOutcome> memoryCache)
            where TOutcome : IVerifiedDomainObject
        {
            // A not-modified reply carries no new schema, so the cached copy and its timestamp are
            // left as they were.
            if (outcome.IsNotModified)
                return;
            // This local stamp is what ManageMemoryCache later compares against the caller's
            // modification time and the expiry window.
            outcome.ModificationTime = DateTime.Now;
            // Any exception from the dictionary write is swallowed, so a caching failure does not
            // fail the request that produced the outcome.
            try
            {
                if (memoryCache.ContainsKey(key))
                    memoryCache[key] = outcome;
                else
                    memoryCache.TryAdd(key, outcome);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Posts the session's user and connection details together with the schema identifiers as
        /// a form to the named service method and deserializes the JSON reply into the outcome
        /// type.
        /// </summary>
        private async Task<T> GetFromService<T>(string objCode, string docCode, string link, DateTime? modificationTime, string method, UserSession userSession, CancellationToken cancellationToken) where T : IVerifiedDomainObject
        {
#nullable disable
            using var httpClient = new WebHttpClient(BaseServiceSchemaUrl, m_serverCertificateValidator, m_proxyProvider);
            // A null modificationTime turns into an empty string here; a set value is formatted
            // with the current culture's default DateTime format.
            using var content = new FormUrlEncodedContent2(new Dictionary<string, string>() {
                { "userName", userSession.Name },
                { "dataSourceType", userSession.ConnectionSettings.DataSourceType.ToString()},
                { "server", userSession.ConnectionSettings.Server},
                { "database", userSession.ConnectionSettings.DataBase},
                { "objCode", objCode},
                { "docCode", docCode},
                { "link", link },
                { "modificationTime", modificationTime.ToString() }});
            var result = await httpClient.PostAsync(method ?? @"", content, cancellationToken);
            // A non-success status throws immediately; nothing here retries or falls back to the
            // cache.
            if (!result.IsSuccessStatusCode)
                throw new Exception($"Service {BaseServiceSchemaUrl} not success. {result.StatusCode}");
            var outcomeString = await result.Content.ReadAsStringAsync(cancellationToken);
            // A JSON body of null deserializes to null, which GetSchemaInner answers by returning
            // the cached copy, if any.
            var outcome = JsonConvert.DeserializeObject<T>(outcomeString);
            return outcome;
        }

        /// <summary>
        /// Answers from memory when ManageMemoryCache allows it, otherwise from the service. The
        /// result can be null: for the not-modified shortcut, or when the service gives nothing and
        /// no cached copy survived.
        /// </summary>
        private async Task<TOutcome> GetSchemaInner<TOutcome>(UserSession userSession, string method, DocumentSchemaIdentifier identifier, IDictionary<string, TOutcome> memoryCache, string key, DateTime? modificationTime, int expiredTimeSeconds, bool forceMemory = false, bool allwaysReturnFull = true, bool allwaysCheckModification = false, CancellationToken cancellationToken = default(CancellationToken)) where TOutcome : DomainObject, IVerifiedDomainObject, IOutcome, new()
        {
            // A true result ends the call; verifiedDomainObject is null here when the caller
            // already holds an up-to-date copy and asked not to receive it again.
            if (ManageMemoryCache(memoryCache, key, modificationTime, expiredTimeSeconds, forceMemory, allwaysReturnFull,
                    allwaysCheckModification, out var memoryOutcome, out var verifiedDomainObject))
                return verifiedDomainObject!;

            // Reached only when memory could not answer, so a cache miss without a configured
            // service always throws.
            if (!IsServiceUsed)
                throw new Exception("Invalid use provider (Service not used)");

            var obj = identifier as DocumentSchemaIdentifier;
            var serviceOutcome = await GetFromService<TOutcome>(obj.ObjectCode, obj.FilterData.DocCode, identifier.Link, modificationTime, method, userSession, cancellationToken);
            // With allwaysCheckModification, a not-modified reply means the stale-checked cached
            // copy is still valid and is returned instead.
            if (serviceOutcome == null || (serviceOutcome.IsNotModified && allwaysCheckModification))
                return memoryOutcome;
            // With no caller time, the reply is stamped locally; SaveCache stamps modified
            // outcomes again, so this stamp only stays visible on a not-modified outcome returned
            // uncached.
            if (modificationTime is null)
            {
                serviceOutcome.ModificationTime = DateTime.Now;
            }
            SaveCache(serviceOutcome, key, memoryCache);
            return serviceOutcome;
        }

        /// <summary>
        /// Decides whether the cache alone can answer. memoryOutcome is cleared when the entry is
        /// missing, null, older than the caller's time, or expired; it is kept only when the entry
        /// is usable, so GetSchemaInner can fall back to it. Returning false means the service must
        /// be asked.
        /// </summary>
        private static bool ManageMemoryCache<TOutcome>(IDictionary<string, TOutcome> memoryCache, string key, DateTime? modificationTime,
            int expiredTimeSeconds, bool forceMemory, bool allwaysReturnFull, bool allwaysCheckModification, out TOutcome? memoryOutcome, out TOutcome? verifiedDomainObject)
            where TOutcome : DomainObject, IVerifiedDomainObject, IOutcome, new()
        {
            var gotValue = memoryCache.TryGetValue(key, out memoryOutcome);
            // Expiry is measured from the stored stamp: with expiredTimeSeconds 600 and an entry
            // stamped 660 seconds ago, 660 > 600 makes it a miss even when forceMemory is set,
            // since forceMemory only skips the caller-time comparison.
            if (!gotValue
                || memoryOutcome is null
                || (!forceMemory
                    && modificationTime.HasValue
                    && memoryOutcome.ModificationTime < modificationTime)
                || DateTime.Now.Subtract(memoryOutcome.ModificationTime).TotalSeconds > expiredTimeSeconds)
                memoryOutcome = null;
            else
            {
                // With a null modificationTime the lifted >= comparison is false, so this shortcut
                // only applies when the caller sent a time its own copy already matches or
                // exceeds.
                if (!allwaysReturnFull
                    && !forceMemory
                    && memoryOutcome.ModificationTime >= modificationTime)
                {
                    verifiedDomainObject = null;
                    return true;
                }

                // Without modification checking the cached copy is returned directly; with it, a
                // check recorded for this key within the expiry window also lets the cached copy
                // through.
                if (!allwaysCheckModification
                    || (StaticCache.TimeCheck.ContainsKey(key)
                        && DateTime.Now.Subtract(StaticCache.TimeCheck[key]).TotalSeconds < expiredTimeSeconds))
                {
                    verifiedDomainObject = memoryOutcome;
                    return true;
                }
                // TryAdd records the current time only when the key has no recorded check yet; an
                // existing entry keeps its earlier time.
                StaticCache.TimeCheck.TryAdd(key, DateTime.Now);
            }
            verifiedDomainObject = null;
            return false;
        }

        /// <summary>
        /// Получить описательную с схему документа для формы списка
        /// </summary>
        /// <param name="objCode">Код объекта документа</param>
        /// <param name="docCode">Код семантики</param>
        /// <param name="link">Ссылка на элемент</param>
        /// <param name="modificationTime">Время изменения схемы</param>
        /// <param name="allwaysReturnFull">Всегда возвращать объект целиком, даже если он не изменился</param>
        /// <returns></returns>
        public async Task<DocumentListSchemaOutcome> GetListSchemaAsync(string objCode, string docCode, string link,
            DateTime? modificationTime = null, bool allwaysReturnFull = true, bool forceMemory = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            // An empty or whitespace object code throws before any key is built.
            if (string.IsNullOrWhiteSpace(objCode))
                throw new ArgumentException("параметр ObjCode обязателен");
            // The key joins the server name without backslashes, slashes and colons, the database
            // checksum, user id, object code, link and doc code, and ends in "ls" to keep list
            // entries apart from edit entries ("es").
            var key = $"{m_userSession.SqlServer.Replace("\\", "").Replace("/", "").Replace(":", "")}{m_userSession.DataBaseCrc16}{m_userSession.Id}{objCode}{link ?? ""}{docCode ?? ""}ls";
            var identifier = new DocumentSchemaIdentifier(objCode)
            {
                FilterData = new DocumentListFilterData { DocCode = docCode },
                Link = link
            };
            // List schemas never use the modification-check path (allwaysCheckModification is
            // false) and expire after SchemaMemoryExpiredSec.
            return await GetSchemaInner(m_userSession, "GetListSchema", identifier, StaticCache.ListSchemaDictionary, key, modificationTime,
                StaticCache.SchemaMemoryExpiredSec, forceMemory, allwaysReturnFull, false, cancellationToken);
        }

        public async Task<DocumentListSchemaOutcome> GetListSchemaIdentifierAsync(DocumentSchemaIdentifier identifier, DateTime? modificationTime, bool allwaysReturnFull, bool forceMemory, CancellationToken cancellationToken)
        {
            // Unlike GetListSchemaAsync, the identifier's JSON form replaces objCode, link and
            // docCode in the key, so the two list methods store the same schema under different
            // keys in the same dictionary.
            var longkey =
                $"{m_userSession.SqlServer.Replace("\\", "").Replace("/", "").Replace(":", "")}{m_userSession.DataBaseCrc16}{m_userSession.Id}{JsonConvert.SerializeObject(identifier)}ls";
            // The full long key is used so that distinct users and identifiers never share an entry.
            var key = longkey;
            return await GetSchemaInner(m_userSession, "GetListSchema", identifier, StaticCache.ListSchemaDictionary, key, modificationTime,
                StaticCache.SchemaMemoryExpiredSec, forceMemory, allwaysReturnFull, false, cancellationToken);
        }

        /// <summary>
        /// A null docCode or link adds nothing to the key; CleanEditSchema relies on building
        /// exactly the same key as GetEditSchemaAsync.
        /// </summary>
        private string GetEditSchemaKey(string objCode, string? docCode, string? link) => $"{m_userSession.SqlServer.Replace("\\", "").Replace("/", "").Replace(":", "")}{m_userSession.DataBaseCrc16}{m_userSession.Id}{objCode}{link ?? ""}{docCode}es";

        /// <summary>
        /// Получить описательную с схему документа для формы редактирования
        /// </summary>
        /// <param name="identifier">Идентификатор схемы документа</param>
        /// <param name="modificationTime">Время изменения схемы</param>
        /// <param name="allwaysReturnFull">Всегда возвращать объект целиком, даже если он не изменился</param>
        /// <returns></returns>
        public async Task<DocumentEditSchemaOutcome> GetEditSchemaAsync(DocumentSchemaIdentifier identifier,
            DateTime? modificationTime = null, bool allwaysReturnFull = true, bool forceMemory = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            var objCode = identifier.ObjectCode;
            // The key is built before validation, so a null object code reaches the check below
            // rather than failing here.
            var key = GetEditSchemaKey(objCode, identifier.FilterData.DocCode, identifier.Link);
            if (string.IsNullOrWhiteSpace(objCode))
            {
                throw new ArgumentException("параметр ObjCode обязателен");
            }
            return await GetSchemaInner(m_userSession, "GetEditSchema", identifier, StaticCache.EditSchemaDictionary, key, modificationTime,
                StaticCache.SchemaMemoryExpiredSec, forceMemory, allwaysReturnFull, false, cancellationToken);
        }

        /// <summary>
        /// Invalidates a cached edit schema by nulling its entry rather than removing it;
        /// ManageMemoryCache treats a null entry as a miss, so the next request reloads it from the
        /// service.
        /// </summary>
        public void CleanEditSchema(string objCode, string docCode, string link)
        {
            var key = GetEditSchemaKey(objCode, docCode, link);

            if (StaticCache.EditSchemaDictionary.ContainsKey(key))
                StaticCache.EditSchemaDictionary[key] = null;
        }

        /// <summary>
        /// Получить свойства документа
        /// </summary>
        /// <param name="objCode">Код объекта документа</param>
        /// <param name="modificationTime">Время изменения схемы документа</param>
        /// <param name="allwaysReturnFull">Всегда возвращать объект целиком, даже если он не изменился</param>
        /// <returns></returns>
        public async Task<DocumentSettingsOutcome> GetSettingsAsync(string objCode,
            DateTime? modificationTime = null, bool allwaysReturnFull = true, bool forceMemory = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            // An empty object code gets an empty property set straight away, touching neither
            // cache nor service.
            if (string.IsNullOrWhiteSpace(objCode))
                return new DocumentSettingsOutcome {Properties = new SerializableDictionary<string, string>()};
            // This key uses the plain database name instead of its checksum and has no suffix, and
            // lives in its own PropertyDictionary.
            var key = $"{m_userSession.SqlServer.Replace("\\", "").Replace("/", "").Replace(":", "")}{m_userSession.DataBase}{m_userSession.Id}{objCode}";
            var identifier = new DocumentSchemaIdentifier(objCode);
            // Settings are the only schema requested with allwaysCheckModification set, so a
            // cached copy is revalidated with the service once its recorded check time falls
            // outside SettingsMemoryExpiredSec.
            return await GetSchemaInner(m_userSession, "GetSettings", identifier, StaticCache.PropertyDictionary, key, modificationTime,
                StaticCache.SettingsMemoryExpiredSec, forceMemory, allwaysReturnFull, true, cancellationToken);
        }

        public async Task<ToolbarOutcome> GetToolbar(ToolbarIdentifier identifier, DateTime? modificationTime, CancellationToken cancellationToken)
        {
            // modificationTime is not used: every toolbar request goes to the service, and the
            // result is not cached.
            return await this.GetToolbarFromService(identifier, m_userSession, cancellationToken);
        }

        private async Task<ToolbarOutcome> GetToolbarFromService(ToolbarIdentifier identifier, UserSession userSession, CancellationToken cancellationToken)
        {
#nullable disable
            using var httpClient = new WebHttpClient(BaseServiceSchemaUrl, m_serverCertificateValidator, m_proxyProvider);
            using var content = new FormUrlEncodedContent2(new Dictionary<string, string>()
            {
                { "userName", userSession.Name },
                { "dataSourceType", userSession.ConnectionSettings.DataSourceType.ToString()},
                { "server", userSession.ConnectionSettings.Server},
                { "database", userSession.ConnectionSettings.DataBase},
                {"objCode", identifier.ObjectCode },
                {"docCode", identifier.DocCode },
                {"link", identifier.LinkVar.ToString() },
                {"visible", identifier.Visible.ToString() },
                {"bvisible", identifier.BVisible.ToString() },
            });
            // The service method name comes from nameof, so it is the literal "GetToolbar".
            var result = await httpClient.PostAsync(nameof(GetToolbar), content, cancellationToken);
            if (!result.IsSuccessStatusCode)
                throw new Exception($"Service {BaseServiceSchemaUrl} not success. {result.StatusCode}");
            var outcomeString = await result.Content.ReadAsStringAsync(cancellationToken);
            var outcome = JsonConvert.DeserializeObject<ToolbarOutcome>(outcomeString);
            return outcome;
        }

        public async Task<MainMenuDto> GetMainMenu(DateTime? modificationTime, CancellationToken cancellationToken)
        {
            // The main menu comes through MainMenuModel and the main-menu proxy rather than
            // through the schema service.
            return await MainMenuModel.GetMainMenu(modificationTime, m_userSession, m_mainMenuProxy, cancellationToken);
        }

        public async Task PrepareOutcomeDataSetAsync(string? objCode, SchemableRelationalOutcome outcome, CancellationToken cancellationToken)
        {
            // Without an object code the outcome is left unprepared.
            if (objCode == null)
            {
                return;
            }
            // forceMemory stays false here, so cached settings older than nothing but past expiry
            // are reloaded.
            var settings = await GetSettingsAsync(objCode, null, true, cancellationToken: cancellationToken);
            outcome.PrepareDocument(objCode!, settings.ObjectAliases, true);
        }

        public async Task<string> GetIdColumnAsync(string ObjCode, CancellationToken cancellationToken = default(CancellationToken))
        {
            var settings = await GetSettingsAsync(ObjCode, null, true, cancellationToken: cancellationToken);
            return GetIdColumn(settings);
        }

        public async Task<string> GetLinkColumnAsync(string ObjCode, CancellationToken cancellationToken = default)
        {
            var settings = await GetSettingsAsync(ObjCode, null, true, cancellationToken: cancellationToken);
            return GetLinkColumn(settings);
        }

        public string GetLinkColumn(DocumentSettingsOutcome settings)
        {
            // A missing close code falls back to "link"; the result is always lower-cased, so
            // "LINK" and "Link" both give "link".
            var closeCode = settings.CloseCode;
            if (string.IsNullOrEmpty(closeCode))
                closeCode = "link";
            return closeCode.ToLower();
        }

        public string GetIdColumn(DocumentSettingsOutcome settings)
        {
            // The unique close code wins unless it is blank: CloseCodeUnique " " with CloseCode
            // "ID" yields "id".
            string closeCode = (string.IsNullOrWhiteSpace(settings.CloseCodeUnique)) ? settings.CloseCode : settings.CloseCodeUnique;
            if (string.IsNullOrEmpty(closeCode))
                closeCode = "link";
            return closeCode.ToLower();
        }

        public async Task<StartDocInfoDto> InitObjectAsync(string objCode, bool allwaysReturnFull, bool forceMemory, CancellationToken cancellationToken)
        {
            // Settings are fetched with allwaysReturnFull and forceMemory both true, whatever this
            // method's own parameters say.
            var settings = await GetSettingsAsync(objCode, null, true, true, cancellationToken);
            if (settings == null)
            {
                return new StartDocInfoDto();
            }
            // oimProperty is null when the property is absent, and then InitMethod stays null.
            settings.Properties.TryGetValue("OBJECT_INIT_METHOD", out var oimProperty);
            var oimxml = oimProperty;

            // Only the exact value "1" turns the search filter on; a missing SEARCH_FILTER or
            // SEARCH_MAKET property yields null.
            return new StartDocInfoDto
            {
                InitMethod = string.IsNullOrEmpty(oimxml) ? null : await UtilsFunction.FunctionList(oimxml, m_userSession, m_settingsProxy, cancellationToken),

                UseFilter = settings.Properties.ContainsKey("USE_SEARCH_FILTER") && settings.Properties["USE_SEARCH_FILTER"] == "1",

                SearchFilter = settings.Properties.TryGetValue("SEARCH_FILTER", out var searchFilter) ? searchFilter : null,

                SearchMaket = settings.Properties.TryGetValue("SEARCH_MAKET", out var searchMaket) ? searchMaket : null,
            };
        }

        public async Task<StarEditDocDto> InitEditObjectAsync(string objCode, string recordId, bool allwaysReturnFull, bool forceMemory, CancellationToken cancellationToken)
        {
            // As in InitObjectAsync, the passed allwaysReturnFull and forceMemory are not used,
            // and recordId does not affect the result.
            var settings = await GetSettingsAsync(objCode, null, true, true, cancellationToken);
            return new StarEditDocDto
            {
                ObjectInitEditMethod = settings?.ObjectInitEditMethod
            };
        }

        /// <summary>
        /// Access is read through the settings proxy with command arguments built from this
        /// instance's session, passing objCode and ia through unchanged.
        /// </summary>
        public async Task<QueryResult> GetDocumentAccessAsync(string objCode, bool ia, CancellationToken cancellationToken) =>
            await m_settingsProxy.ExecuteAsync(a => a.GetAccessAsync(CoreManager.CreateCommandArguments(m_userSession), objCode, ia, cancellationToken), cancellationToken);
    }
}
