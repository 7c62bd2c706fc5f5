using Allabex.Scim.Common;

namespace Allabex.Scim.Services;

/// <summary>
/// Users of the application for the identity manager.
/// </summary>
public interface IUsersService
{
    /// <summary>
    /// Users matching the filter; all users when it is null.
    /// </summary>
    Task<IEnumerable<User>> GetUsersAsync(FilterDescriptor filter, CancellationToken cancellationToken);

    /// <summary>
    /// Creates the user and gives it as stored.
    /// </summary>
    Task<User> CreateUserAsync(User user, CancellationToken cancellationToken);

    /// <summary>
    /// Changes the user with the id (its login) and gives it as stored.
    /// </summary>
    Task<User> UpdateUserAsync(string id, User user, CancellationToken cancellationToken);

    /// <summary>
    /// Deletes the user; false when there is none.
    /// </summary>
    Task<bool> DeleteUserAsync(string id, CancellationToken cancellationToken);

    /// <summary>
    /// Sets the password hash of the user; false when there is none.
    /// </summary>
    Task<bool> SetUserPwdHashAsync(string id, string hash, CancellationToken cancellationToken);
}
