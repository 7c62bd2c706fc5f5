using Allabex.WCF.Common;
using System;

namespace Allabex.ApplicationUpdate.Mono
{
  public static class ConnectionParamsMixin
  {
    /// <summary>
    /// Представляет строку подключения в форме без имени пользователя и пароля. 
    /// </summary>
    /// <param name="components">Указанные компоненты строки подключения.</param>
    /// <returns></returns>
    /// <seealso cref="ConnectionParams.ToString(UriComponents)"/>
    public static string ToSafeString(this ConnectionParams connectionParams, UriComponents components)
    {
      try {
        // The components argument is ignored; only scheme, host and path are used, which leaves
        // out user name and password.
        return ((BaseConnectionParams)connectionParams).ToString(UriComponents.Scheme | UriComponents.Host | UriComponents.Path);
      } catch (UriFormatException) {
        // A connection string that is not a valid URI yields an empty string instead of an
        // exception.
        return string.Empty;
      }
    }
  }
}
