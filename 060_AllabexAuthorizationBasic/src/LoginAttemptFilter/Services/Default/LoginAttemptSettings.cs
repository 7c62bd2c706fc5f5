using System;

namespace Allabex.LoginAttemptFilter.Services.Default
{
    /// <summary>
    /// Settings of <see cref="LoginAttemptManager"/>, bound from the configuration section <see cref="NAME"/>.
    /// </summary>
    public class LoginAttemptSettings
    {
        public const string NAME = "LoginAttempts";

        /// <summary>
        /// Failed attempts allowed before the login is blocked; 0 switches counting off.
        /// </summary>
        public int LoginAttempts { get; set; } = 3;

        /// <summary>
        /// How long a login stays blocked.
        /// </summary>
        public TimeSpan LockPeriod { get; set; } = TimeSpan.FromMinutes(1);
    }
}
