using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Core.UserProviders;

/// <summary>
/// Returns the path to the current user's avatar thumbnail, which must already have been created by
/// the database trigger described below.
/// </summary>
public interface IUserAvatarProvider
{
    /// <summary>
    /// Возвращает путь к файлу, в котором хранится миниатюрка аватара текущего пользователя.
    /// Миниатюрка считается заранее созданной функцией UPDATE_AVATARS таблицей системных тригеров e_tables_triggers.
    /// </summary>
    /// <param name="cancellationToken"></param>
    Task<string> GetUserAvatar(CancellationToken cancellationToken = default(CancellationToken));
}
