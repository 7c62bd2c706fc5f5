/*
 * Returns the current user's avatar string from the avatar provider. Any missing value or failure
 * becomes an empty string instead of an error response.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.WebNext.Core.UserProviders;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
 
namespace Allabex.WebNext.Core.Controllers
{
    /// <summary>
    /// Контроллер для аватарок юзеров
    /// </summary>
    public class UserAvatarController : BaseController
    {
        /// <summary>
        /// Интерфейс реализующий работу с аватаром
        /// </summary>
        private readonly IUserAvatarProvider m_userAvatarProvider;

        public UserAvatarController(IUserAvatarProvider userAvatarProvider, ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor)
            : base(loggerFactory, userSessionAccessor)
        {
            m_userAvatarProvider = userAvatarProvider;
        }

        /// <summary>
        /// Получить аватарку юзера
        /// </summary>
        /// <param name="cancellationToken">Токен отмены</param>
        /// <returns></returns>
        public async Task<ActionResult<string>> GetUserAvatar(CancellationToken cancellationToken)
        {
            try
            {
                var userAvatar = await m_userAvatarProvider.GetUserAvatar(cancellationToken);

                // A null from the provider is turned into an empty string, so callers never
                // receive null.
                return string.IsNullOrEmpty(userAvatar) ? string.Empty : userAvatar;
            }
            catch (Exception e)
            {
                // Any exception is logged and then swallowed, including cancellation, so the
                // client gets an empty string rather than an error status.
                Logger.LogError(e, "{Message}", e.Message);
            }

            return string.Empty;
        }
    }
}
