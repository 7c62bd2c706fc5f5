using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Core.UserProvider
{
    /// <summary>
    /// Предоставляет фотографию пользователя в формате base64.
    /// </summary>
    public interface IUserAvatarProvider
    {
        /// <summary>
        /// Запрашивает фотографию пользователя из службы глобального каталога, сертифицированный ИС.
        /// </summary>
        /// <param name="cancellationToken"> Маркер отмены. </param>
        /// <returns> Фотография в формате base64. <see langword="Null" />, если запрос не удалось выполнить, запись не  найдена или присутствует фотография-заглушка. </returns>
        public Task<string> GetUserAvatar( CancellationToken cancellationToken = default );
    }
}
