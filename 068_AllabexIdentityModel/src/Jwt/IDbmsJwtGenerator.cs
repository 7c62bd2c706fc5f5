using Allabex.Services.Common.Models;
using Allabex.Services.Common;
using System.Security.Claims;
using Allabex.IdentityModel.Exceptions;

namespace Allabex.IdentityModel.Jwt
{
    /// <summary>
    /// Issues tokens from a database login and also delegates tokens through the base interface.
    /// </summary>
    public interface IDbmsJwtGenerator : IDelegationTokenGenerator
    {
        /// <summary>
        /// Получение Access токена
        /// </summary>
        /// <param name="userName">пользователь</param>
        /// <param name="password">пароль</param>
        /// <param name="profile">профиль доступа</param>
        /// <param name="dataSourceType">Тип источника данных (см. DataSourceType)</param>
        /// <param name="server"></param>
        /// <param name="database"></param>
        /// <param name="scope"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        /// <exception cref="VaultException"></exception>
        /// <exception cref="IdentityException"></exception>
        /// <exception cref="WebRequestFailedException"></exception>
        Task<TokenResponseModel> GetTokenAsync(string userName, string password, string profile = null, int? dataSourceType = null, string server = null, string database = null, string scope = null, CancellationToken cancellationToken = default);
        /// <summary>
        /// By default all claim groups are read, including the sensitive ones.
        /// </summary>
        UserClaims GetUserClaims(ClaimsPrincipal claims, UserClaimsOptions options = UserClaimsOptions.All);
    }
}
