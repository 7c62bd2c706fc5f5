using Allabex.Core.DomainModels;
using Allabex.Middlewares;
using System.Threading;
using System.Threading.Tasks;
namespace Allabex.WebNext.Core.Models.Login;
/// <summary>
/// Манагер реализующий процедуру авторизации
/// </summary>
public interface ILoginManager
{
    /// <summary>
    /// Выполняет входа пользователя в систему и выдачу новой сессии
    /// </summary>
    /// <param name="userSession">Данные пользовательской сессии.
    /// Обязательные параметры: SourceDataConnectionData, AuthData
    /// </param>
    /// <param name="cancellationToken"></param>
    ///<exception cref="ArgumentException">
    /// Параметр userSession равен null, либо обязательные поля равны null.
    ///</exception>
    ///<exception cref="ConnectionException">Ошибка подключения</exception>
    /// <exception cref="PasswordExpiredException">Пароль истек</exception>
    /// <exception cref="InvalidPasswordException">Пароль не действителен</exception>
    /// <exception cref="LockException">Пользователь заблокирован</exception>
    /// <exception cref="AnotherException">Другие ошибки, полученные от сервера</exception>
    Task<ConnectionResult> LoginUserSessionAsync(UserSession userSession, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Выполняет завершения сессии
    /// </summary>
    /// <param name="userSession">Данные пользовательской сессии</param>
    Task Disconnect(UserSession userSession);
}
