/*
 * Reads and writes per-object, per-property settings through a settings adapter, which is reached
 * either through a proxy or directly. Reads and writes that name a user first turn uid 0 into the
 * session's own id, then reject access to another user unless the session is a general admin.
 * Reads can also go through a process-wide string cache that is emptied only by ClearCache. Two
 * helpers at the end convert a user image between an XML element with data and filename attributes
 * and a JSON DTO.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Results;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.ListCache;
using Allabex.DbClient;
using Allabex.DbClient.Interfaces;
using Allabex.WebNext.Core.Dto;
using Newtonsoft.Json;

namespace Allabex.WebNext.Core
{
    public static class UsersSettings
    {
        /// <summary>
        /// Shared by every session in the process, with no expiry. Keys come from CreateDictKey, so
        /// entries for different servers and databases stay apart.
        /// </summary>
        private static readonly ConcurrentDictionary<string, string> SettingsCache = new ConcurrentDictionary<string, string>();

        /// <summary>
        /// Passes uid 0 unchanged and disables licensing, and makes no permission check, just like
        /// the shorter GetObjPropValueAsync overload.
        /// </summary>
        public static async Task<string> GetValueAsync(this UserSession user, IProxy<SettingsAdapter> settingsProxy, string objCode, string propCode, CancellationToken cancellationToken = default)
        {
            return await GetObjPropValueAsync(user, settingsProxy, objCode, propCode, 0, true, cancellationToken);
        }

        /// <summary>
        /// The setting for the session's user (the user's own value, else the common one), read on
        /// the adapter's data source through the domain proxy and converted to T; default when it
        /// is not set.
        /// </summary>
        public static async Task<T> GetValueAsync<T>(UserSession userSession, SettingsAdapter settingsAdapter, IDomainProxy domainProxy, string objCode, string propCode, CancellationToken cancellationToken = default)
        {
            // A null session is sent as user id -1.
            var value = await domainProxy.ExecuteAsync(
                () => settingsAdapter.GetValueAsync((System.Data.Common.DbConnection)null, objCode, propCode, userSession?.Id ?? -1, cancellationToken),
                cancellationToken);
            if (string.IsNullOrEmpty(value))
                return default;
            // Uses the invariant culture, so "1.5" becomes 1.5 as a double under any current
            // culture. A value that cannot convert, such as "abc" to int, throws instead of
            // returning default.
            return (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }

        public static async Task<ReferLinks> GetReferLinksAsync(this UserSession userSession, IProxy<SettingsAdapter> settingsProxy, string objCode, string propCode, int uid, CancellationToken cancellationToken = default)
        {
            // Turns 0 into the session's own id, so that the permission check is made against a
            // concrete user.
            uid = CheckUserId(userSession, uid);
            CheckPermission(userSession, uid);
            var args = CoreManager.CreateCommandArguments(userSession);
            return await settingsProxy.ExecuteAsync(a => a.GetReferLinks2Async(args, objCode, propCode, cancellationToken: cancellationToken), cancellationToken);
        }

        public static async Task<string> GetObjPropValueAsync(this UserSession userSession, IProxy<SettingsAdapter> settingsProxy, string codeObj, string prop, CancellationToken cancellationToken = default)
        {
            return await GetObjPropValueAsync(userSession, settingsProxy, codeObj, prop, 0, true, cancellationToken);
        }

        /// <summary>
        /// Unlike the overload above, this one resolves uid and checks permission before reading.
        /// </summary>
        public static async Task<string> GetObjPropValueAsync(this UserSession userSession, IProxy<SettingsAdapter> settingsProxy, string codeObj, string prop, int uid, CancellationToken cancellationToken = default)
        {
            uid = CheckUserId(userSession, uid);
            CheckPermission(userSession, uid);
            return await GetObjPropValueAsync(userSession, settingsProxy, codeObj, prop, uid, true, cancellationToken);
        }

        public static async Task<string> GetCachedSettings(UserSession userSession, IProxy<SettingsAdapter> settingsProxy, string objCode, string propCode, int uid = 0, bool isSystem = true, CancellationToken cancellationToken = default)
        {
            // Fails fast with ArgumentException on a null session or a blank code, before anything
            // touches the cache.
            ValidateGetValueParams(userSession, objCode, propCode);

            uid = CheckUserId(userSession, uid);
            CheckPermission(userSession, uid);
            // With isSystem true the key holds no uid. All users on the same server and database
            // then share one entry, holding the value fetched by whichever user filled it first.
            var cacheKey = CreateDictKey(userSession, objCode, propCode, uid, isSystem);
            // The entry can be removed between these two calls by ClearCache. In that case control
            // falls through to a fresh fetch instead of failing.
            if (SettingsCache.ContainsKey(cacheKey))
            {
                string value;
                if (SettingsCache.TryGetValue(cacheKey, out value))
                    return value;
            }
            // Goes through the int overload, so the id is resolved and checked again, and
            // licensing is disabled for the read.
            var serverValue = await GetObjPropValueAsync(userSession, settingsProxy, objCode, propCode, uid, cancellationToken);
            // Concurrent misses can each fetch. Only the first TryAdd is stored, but each caller
            // returns its own fetched value.
            SettingsCache.TryAdd(cacheKey, serverValue);
            return serverValue;
        }

        public static async Task<string> GetObjPropValueAsync(this UserSession userSession, IProxy<SettingsAdapter> settingsProxy, string codeObj, string prop, int? uid, bool disableLicensing, CancellationToken cancellationToken = default)
        {
            var args = CoreManager.CreateCommandArguments(userSession);
            return await GetObjPropValueAsync(settingsProxy, args, codeObj, prop, uid, disableLicensing, cancellationToken: cancellationToken);
        }

        public static async Task<string> GetObjPropValueAsync(IProxy<SettingsAdapter> settingsProxy, CommandArguments arguments, string codeObj, string prop, int? uid, bool disableLicensing = false, CancellationToken cancellationToken = default)
        {
            // Modifies the caller's arguments object, so the change persists for any later use of
            // it.
            if (disableLicensing) arguments.DisableLicensing();

            var data = await settingsProxy.ExecuteAsync(a => a.GetValue1Async(arguments, null, codeObj, prop, uid, cancellationToken: cancellationToken), cancellationToken);
            // An eight-character DATETIME value with no dot is taken as compact year-month-day and
            // rewritten into the day-month-year form. Values that already contain a dot are
            // returned as stored.
            if (data.DataType == "DATETIME" && !data.Value.Contains(".") && data.Value.Length == 8) data.Value = CustomDateTime.ConvertToDMYP(data.Value, CustomDateTime.DF.YMD);
            return data.Value;   
        }

        public static async Task SetValueAsync(this UserSession userSession, IProxy<SettingsAdapter> settingsProxy, string codeObj, string prop, string value, int uid = 0, CancellationToken cancellationToken = default)
        {
            // Writing another user's setting needs the general-admin flag. Uid 0 writes the
            // session user's own value.
            uid = CheckUserId(userSession, uid);
            CheckPermission(userSession, uid);
            var args = CoreManager.CreateCommandArguments(userSession);
            await settingsProxy.ExecuteAsync(a => a.SetValueAsync(args, codeObj, prop, value, uid, cancellationToken), cancellationToken);
        }

        /// <summary>
        /// Sets the session user's own value of the setting on the adapter's data source, as the proxy's
        /// <see cref="SetValueAsync(UserSession, IProxy{SettingsAdapter}, string, string, string, int, CancellationToken)"/> does.
        /// </summary>
        public static Task SetValueAsync(UserSession userSession, SettingsAdapter settingsAdapter, string codeObj, string prop, string value, CancellationToken cancellationToken = default)
        {
            // Always targets the session user, so the check that follows passes unless the session
            // id is itself 0.
            var uid = CheckUserId(userSession, 0);
            CheckPermission(userSession, uid);
            return settingsAdapter.SetValueAsync(CoreManager.CreateCommandArguments(userSession), codeObj, prop, value, uid, cancellationToken);
        }

        /// <summary>
        /// 0 means "current user". For example, with session Id 12, an input of 0 yields 12 and an
        /// input of 7 stays 7.
        /// </summary>
        public static int CheckUserId(UserSession userSession, int idUser)
        {
            return idUser == 0 ? userSession.Id : idUser;
        }

        public static void CheckPermission(UserSession userSession, int idUser)
        {
            var isAdmin = userSession.IsGeneralAdmin;
            // Allowed when idUser is 0, when the session is a general admin, or when the session
            // asks for itself. A non-admin session 12 asking for user 7 throws.
            if (idUser != 0 && !isAdmin && userSession.Id != idUser)
            {
                throw new InvalidOperationException();
            }
        }

        private static string CreateDictKey(UserSession userSession, string objCode, string propCode, int uid = 0, bool isSystem = true)
        {
            var s = userSession.ConnectionSettings;
            var userPart = !isSystem ? "_" + uid : "";
            // There is no separator between DataSourceType and Server. For server "srv", database
            // "db", object "User", property "Theme", uid 5 and isSystem false, the key is
            // DataSourceType followed by "srv_db_User_Theme_5".
            var key = $"{s.DataSourceType}{s.Server}_{s.DataBase}_{objCode}_{propCode}{userPart}";
            return key;
        }

        private static void ValidateGetValueParams(UserSession userSession, string objCode, string propCode)
        {
            if (userSession == null) throw new ArgumentException("параметр userSession обязателен");
            if (string.IsNullOrWhiteSpace(objCode)) throw new ArgumentException("параметр objCode обязателен");
            if (string.IsNullOrWhiteSpace(propCode)) throw new ArgumentException("параметр propCode обязателен");
        }
        /// <summary>
        /// Очистить кеш
        /// <para/>
        /// * Кеш раздельный для разных серверов и баз
        /// <para/>
        /// * Кеш обнуляется при перезапуске приложения
        /// </summary>
        public static void ClearCache()
        {
            // Drops every entry for all servers and databases at once.
            SettingsCache.Clear();
        }

        /// <summary>
        /// Преобразовать в json строку xml с информацией об авторизованном пользователе
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        public static string ConvertObjPropertyXmlToJson(string xml)
        {
            try
            {
                // Any malformed XML, including null or empty input, lands in the catch and yields
                // null.
                var doc = XDocument.Parse(xml);
                var root = doc.Root;
                if (root == null)
                {
                    return null;
                }
                var image = new UserImageDto
                {
                    Data = root.Attribute("data")?.Value,
                    FileName = root.Attribute("filename")?.Value,
                    FileType = System.IO.Path.GetExtension(root.Attribute("filename")?.Value)?.TrimStart('.')
                };
                return JsonConvert.SerializeObject(image);
            }
            catch { return null; }
        }

        /// <summary>
        /// Преобразовать данные для изображения пользователя в xml строку
        /// </summary>
        /// <param name="json">{"FileName": "", "FileType": "", "Data": ""}/></param>
        /// <returns></returns>
        public static string ConvertObjectPropertyImageDataToXml(string json)
        {
            try
            {
                // Null input throws and is caught, while the JSON literal null deserializes to
                // null. Both yield an empty string.
                var data = JsonConvert.DeserializeObject<UserImageDto>(json);
                if (data == null)
                {
                    return string.Empty;
                }
                // FileType is not written to the XML. The reverse conversion derives it again from
                // filename. Missing data or filename values are written as empty attributes.
                var root = new XElement("image", new XAttribute("data", data.Data ?? string.Empty), new XAttribute("filename", data.FileName ?? string.Empty));

                var doc = new XDocument(new XDeclaration("1.0", "UTF-8", "no"), root);
                // DisableFormatting keeps the element on one line with no indentation.
                return doc.ToString(SaveOptions.DisableFormatting);
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
