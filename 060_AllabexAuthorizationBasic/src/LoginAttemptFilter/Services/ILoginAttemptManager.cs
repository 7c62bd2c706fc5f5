using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace Allabex.LoginAttemptFilter.Services
{
    /// <summary>
    /// Counts failed logins and blocks a login for a while after too many of them.
    /// </summary>
    public interface ILoginAttemptManager
    {
        /// <summary>
        /// Whether failed attempts are counted at all.
        /// </summary>
        bool Enabled { get; }

        /// <summary>
        /// Returns how long the login stays blocked; <see cref="TimeSpan.Zero"/> when it is not blocked.
        /// </summary>
        Task<TimeSpan> CheckLoginAttemptsAsync(string login, HttpContext context);

        /// <summary>
        /// Records a successful login, which clears its failed attempts.
        /// </summary>
        Task SuccessAsync(HttpContext context, string login);

        /// <summary>
        /// Records a failed login; blocks it when the attempts run out.
        /// </summary>
        Task<LockInfo> FailureAsync(HttpContext context, string login);

        /// <summary>
        /// Tells how long the login stays blocked.
        /// </summary>
        Task<LockInfo> GetLockInfoAsync(HttpContext context, string login);
    }
}
