/*
 * FailureAsync counts failures per login in one shared dictionary. When the count reaches
 * LoginAttempts, it resets to zero and the login is blocked until LockPeriod from now, in UTC.
 * CheckLoginAttemptsAsync and GetLockInfoAsync read the time left through GetLockDwell, and
 * SuccessAsync drops the login's entry. Each Attempts object is locked while read or changed,
 * because requests for the same login may run at once. With LoginAttempts zero or below, nothing
 * is counted and every check reports no block.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Options;

namespace Allabex.LoginAttemptFilter.Services.Default
{
    /// <summary>
    /// Keeps failed attempts per login (case-insensitive) in memory, so a restart clears them.
    /// </summary>
    public class LoginAttemptManager : ILoginAttemptManager
    {
        private class Attempts
        {
            public int Failures;
            public DateTime LockedUntil;
        }

        private readonly LoginAttemptSettings m_settings;
        private readonly ConcurrentDictionary<string, Attempts> m_attempts = new ConcurrentDictionary<string, Attempts>(StringComparer.OrdinalIgnoreCase);

        public LoginAttemptManager(IOptions<LoginAttemptSettings> options)
        {
            m_settings = options.Value;
        }

        public bool Enabled => m_settings.LoginAttempts > 0;

        public Task<TimeSpan> CheckLoginAttemptsAsync(string login, HttpContext context)
        {
            return Task.FromResult(GetLockDwell(login));
        }

        public Task SuccessAsync(HttpContext context, string login)
        {
            m_attempts.TryRemove(login ?? string.Empty, out _);
            return Task.CompletedTask;
        }

        public Task<LockInfo> FailureAsync(HttpContext context, string login)
        {
            if (!Enabled)
            {
                return Task.FromResult(new LockInfo());
            }

            // A null login is keyed as the empty string, as in every method here.
            var attempts = m_attempts.GetOrAdd(login ?? string.Empty, _ => new Attempts());
            lock (attempts)
            {
                attempts.Failures++;
                // With LoginAttempts 3, the first failure tells of 2 attempts left, the second of
                // 1, and the third reaches 3 and blocks.
                if (attempts.Failures < m_settings.LoginAttempts)
                {
                    return Task.FromResult(new LockInfo { Message = $"Осталось попыток: {m_settings.LoginAttempts - attempts.Failures}" });
                }

                // The attempts ran out: the login is blocked and counting starts again after the lock.
                attempts.Failures = 0;
                attempts.LockedUntil = DateTime.UtcNow + m_settings.LockPeriod;
            }

            return GetLockInfoAsync(context, login);
        }

        public Task<LockInfo> GetLockInfoAsync(HttpContext context, string login)
        {
            var dwell = GetLockDwell(login);
            // The time left is shown as hh:mm:ss, so 90 seconds show as 00:01:30. The message is
            // empty when the login is not blocked.
            return Task.FromResult(new LockInfo
            {
                Message = dwell > TimeSpan.Zero ? $@"вход заблокирован. До разблокировки осталось: {dwell:hh\:mm\:ss}" : string.Empty
            });
        }

        private TimeSpan GetLockDwell(string login)
        {
            // A disabled manager or an unknown login reports no block.
            if (!Enabled || !m_attempts.TryGetValue(login ?? string.Empty, out var attempts))
            {
                return TimeSpan.Zero;
            }

            lock (attempts)
            {
                var dwell = attempts.LockedUntil - DateTime.UtcNow;
                // Once the lock has ended the remainder is negative and is reported as zero. The
                // entry stays until a success removes it.
                return dwell > TimeSpan.Zero ? dwell : TimeSpan.Zero;
            }
        }
    }
}
