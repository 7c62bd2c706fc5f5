/*
 * Reads and stores the state of an authorization flow through stored procedures. GetSettingsAsync
 * loads the connection settings for the flow. SetStateAsync registers a user and receives two
 * generated Guids, a state and a rid. GetStateAsync loads the record for a rid, including any
 * saved tokens and their expiry times. SetTokenAsync writes tokens for a rid, and DeleteStateAsync
 * removes that rid's record. The last three methods take a rid of the kind SetStateAsync returns.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.Core.DomainObjects.Results;
using Allabex.Core.Serialization.Json;

namespace Allabex.WebNext.GZ.Models.Adapters
{
    /// <summary>
    /// Адаптер реста
    /// </summary>
    public class RtsAuthAdapter: BaseDataAdapter
    {
        public RtsAuthAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// Получение настроек для подключения ВПР
        /// </summary>
        public async Task<RtsAuthSettings> GetSettingsAsync(CancellationToken token = default)
        {
            
            // Takes no parameters and reads only the first table of the returned set.
            var ds = await ExecuteDataSetAsync(CommandType.StoredProcedure, "GZW_RTS_AUTH_SETTINGS", 1, token);
            
            // With no table or an empty first table the caller gets null rather than empty
            // settings, so callers must check for null.
            if (ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0) return null;
            
            // Only the first row is read and any further rows are ignored. A DBNull column becomes
            // an empty string through ToString, so the null-conditional on RedirectUri does not
            // turn it into null.
            RtsAuthSettings result = new RtsAuthSettings
            {
                Url = ds.Tables[0].Rows[0]["Url"].ToString(),
                ClientId = ds.Tables[0].Rows[0]["ClientId"].ToString(),
                ClientSecret = ds.Tables[0].Rows[0]["ClientSecret"].ToString(),
                Scope = ds.Tables[0].Rows[0]["Scope"].ToString(),
                RedirectUrl = ds.Tables[0].Rows[0]["RedirectUri"]?.ToString()
            };

            return result;
        }

        /// <summary>
        /// Устанавливаем state
        /// </summary>
        public async Task<RtsAuthState> SetStateAsync(string userName, CancellationToken token = default)
        {
            // The user name is the only input; the procedure returns both identifiers through
            // output parameters.
            DbParameter userParameter = Param("cUser", userName);
            DbParameter ridParameter = Param("rid", ParameterDirection.Output);
            
            // Output parameters get their DbType before execution so the provider can return the
            // values as Guids for the casts below.
            ridParameter.DbType =  DbType.Guid;

            DbParameter stateParameter = Param("uState", ParameterDirection.Output);
            stateParameter.DbType = DbType.Guid;

            await ExecuteNonQueryAsync(CommandType.StoredProcedure, "GZW_RTS_SET_AUTH_STATE", token, userParameter,
                ridParameter, stateParameter);

            // Values are read from the parameters only after the call completes. A null value
            // raises InvalidOperationException instead of producing an empty Guid.
            return new RtsAuthState
            {
                State = (Guid)(stateParameter.Value ?? throw new InvalidOperationException()),
                Rid = (Guid)(ridParameter.Value ?? throw new InvalidOperationException())
            };
        }

        /// <summary>
        /// Looks up the stored record for one rid and returns null when the procedure yields no
        /// table or no rows.
        /// </summary>
        public async Task<RtsAuthStateInfo> GetStateAsync(Guid rid, CancellationToken token = default)
        {
            DbParameter ridParameter = Param("rid", rid);

            
            var ds = await ExecuteDataSetAsync(CommandType.StoredProcedure, "GZW_RTS_GET_AUTH_STATE", 1, token,ridParameter);
            
            if (ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0) return null;

            DataRow row = ds.Tables[0].Rows[0];
            
            // Rid and State go through the Guid string constructor, so an empty or malformed value
            // throws FormatException. Uid must hold a number. The two expiry columns map DBNull to
            // null, and the token columns map DBNull to an empty string.
            var result = new RtsAuthStateInfo
            {
                Rid = new Guid(row["rid"].ToString() ?? throw new InvalidOperationException()),
                Uid = Convert.ToInt32(row["uid"]),
                State = new Guid(row["state"].ToString() ?? throw new InvalidOperationException()),
                AccessToken = row["accessToken"].ToString(),
                RefreshToken = row["refreshToken"].ToString(),
                Expires = row["expires"] != DBNull.Value ? Convert.ToDateTime(row["expires"]) : null,
                RefreshTokenExpires = row["refreshTokenExpires"] != DBNull.Value ? Convert.ToDateTime(row["refreshTokenExpires"]) : null,
            };

            return result;
        }

        //Удаление токена
        public async Task<QueryResult> DeleteStateAsync(Guid rid, CancellationToken token = default)
        {
            // Any exception from the procedure propagates to the caller.
            DbParameter ridParameter = Param("rid", rid);
            await ExecuteNonQueryAsync(CommandType.StoredProcedure, "GZW_RTS_DELETE_AUTH_STATE", token, ridParameter);
            // The result is always QueryResult(0), whatever the procedure did, so it does not show
            // whether a row existed.
            return new QueryResult(0);
        }

        /// <summary>
        /// Both the relative lifetime in expiresIn and the absolute expiry times are passed on;
        /// either expiry time may be null.
        /// </summary>
        public async Task<QueryResult> SetTokenAsync(Guid rid, string accessToken, string refreshToken, int expiresIn,
            DateTime? expiresAt, DateTime? refreshTokenExpiresAt , CancellationToken token = default)
        {
            DbParameter[] parameters = new DbParameter[]
            {
                Param("rid", rid), 
                Param("cAccessToken", accessToken),
                Param("cRefreshToken", refreshToken),
                Param("nExpiresIn", expiresIn),
                Param("dExpiresAt", expiresAt),
                Param("dRefreshTokenExpiresAt", refreshTokenExpiresAt)
            };
            await ExecuteNonQueryAsync(CommandType.StoredProcedure, "GZW_RTS_SET_AUTH_TOKEN", token, parameters);
            // The result is always QueryResult(0); failures show up only as exceptions from the
            // call above.
            return new QueryResult(0);
        }
    }

    /// <summary>
    /// Настройки для режима ВПР  
    /// </summary>
    [Serializable, JsonSerializable]
    public class RtsAuthSettings : IDomainObject
    {
        /// <summary>
        /// урл реста
        /// </summary>
        public string Url { get; set; }
        
        /// <summary>
        /// Идентификатор клиента
        /// </summary>
        public string ClientId { get; set; }
        
        /// <summary>
        /// Секрет клиента
        /// </summary>
        public string ClientSecret { get; set; }
        
        /// <summary>
        /// Запрашиваемые разрешения
        /// </summary>
        public string Scope { get; set; }
        
        /// <summary>
        /// Урл возврата редирректа
        /// </summary>
        public string RedirectUrl { get; set; }
    }

    /// <summary>
    /// Состояние state реста
    /// </summary>
    [Serializable, JsonSerializable]
    public class RtsAuthState : IDomainObject
    {
        /// <summary>
        /// Состояние state
        /// </summary>
        public Guid State { get; set; }
        
        /// <summary>
        /// Идентификатор запроса на аутентификацию
        /// </summary>
        public Guid Rid { get; set; }
    }

    /// <summary>
    /// Состояние state реста
    /// </summary>
    [Serializable, JsonSerializable]
    public class RtsAuthStateInfo : RtsAuthState
    {

        /// <summary>
        /// Идентификатор сотрудника
        /// </summary>
        public int Uid { get; set; }
        
        /// <summary>
        /// Access Token
        /// </summary>
        public string AccessToken { get; set; }
        
        /// <summary>
        /// Refresh Token
        /// </summary>
        public string RefreshToken { get; set; }
        
        /// <summary>
        /// Access Token действителен до
        /// </summary>
        public DateTime? Expires { get; set; }
        
        /// <summary>
        /// Refresh Token действителен до
        /// </summary>
        public DateTime? RefreshTokenExpires { get; set; }
    }
}
