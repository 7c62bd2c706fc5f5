/*
 * Returns the current user's avatar value by querying the user info adapter against the data
 * source of the session captured at construction.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Adapters;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Core.UserProviders
{
  public class UserAvatarProvider : IUserAvatarProvider
  {
    private readonly UserInfoAdapter m_userInfoAdapter;
    private readonly UserSession m_userSession;

    public UserAvatarProvider(
      UserInfoAdapter userInfoAdapter,
      IUserSessionAccessor userSessionAccessor
      )
    {
      m_userInfoAdapter = userInfoAdapter;
      // The session is read once here, so later calls use the session current when the provider
      // was created.
      m_userSession = userSessionAccessor.UserSession;
    }

    public async Task<string> GetUserAvatar(CancellationToken cancellationToken)
    {
      var arguments = new CommandArguments(m_userSession.DataSource);
      var result = await m_userInfoAdapter.GetUserAvatarAsync(arguments, cancellationToken);
      return result.Value;
    }
  }
}
