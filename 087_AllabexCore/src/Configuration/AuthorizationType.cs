using System;

namespace Allabex.Core.Configuration
{
    /// <summary>
    /// How a user is signed in (a set of flags: the platform's allowed ways form a mask).
    /// </summary>
    [Flags]
    public enum AuthorizationType
    {
        NOTDEFINED = 0,
        Online = 1,
        ExternalUserLogin = 2,
        WindowsAuthentication = 4,
        PTS = 8,
        SECURITY_SERVICE = 16
    }
}
