using Allabex.Scim.Common;

namespace Allabex.Scim.Services;

/// <summary>
/// Users of the application, kept in its database through <see cref="ScimAdapter"/>.
/// </summary>
public class UsersService : IUsersService
{
    private readonly ScimAdapter m_adapter;

    public UsersService(ScimAdapter adapter)
    {
        m_adapter = adapter;
    }

    public async Task<IEnumerable<User>> GetUsersAsync(FilterDescriptor filter, CancellationToken cancellationToken)
    {
        return await m_adapter.GetUsersAsync(filter, cancellationToken);
    }

    /// <summary>
    /// A user needs a login; the created user is read back from the database.
    /// </summary>
    public async Task<User> CreateUserAsync(User user, CancellationToken cancellationToken)
    {
        if (string.IsNullOrWhiteSpace(user?.Login))
            throw new ArgumentException("Не указано имя учетной записи");

        await m_adapter.CreateUserAsync(user, cancellationToken);
        return await GetUserAsync(user.Login, cancellationToken);
    }

    /// <summary>
    /// A user that is not there cannot be changed (KeyNotFoundException). A user without a login keeps
    /// the one it has.
    /// </summary>
    public async Task<User> UpdateUserAsync(string id, User user, CancellationToken cancellationToken)
    {
        if (string.IsNullOrWhiteSpace(user.Login))
            user.Login = id;

        if (!await m_adapter.UpdateUserAsync(id, user, cancellationToken))
            throw new KeyNotFoundException($"Пользователь {id} не найден");

        return await GetUserAsync(user.Login, cancellationToken);
    }

    public Task<bool> DeleteUserAsync(string id, CancellationToken cancellationToken)
    {
        return m_adapter.DeleteUserAsync(id, cancellationToken);
    }

    public Task<bool> SetUserPwdHashAsync(string id, string hash, CancellationToken cancellationToken)
    {
        return m_adapter.SetPasswordHashAsync(id, hash, cancellationToken);
    }

    private async Task<User> GetUserAsync(string login, CancellationToken cancellationToken)
    {
        var users = await m_adapter.GetUsersAsync(new FilterDescriptor(login, AttributeType.UserName, Operator.Eq), cancellationToken);
        return users.SingleOrDefault();
    }
}
