using System;

namespace Allabex.Core.Security
{
    /// <summary>
    /// What all crypto services share: warnings about certificates that run out.
    /// </summary>
    public static class BaseCryptoService
    {
        /// <summary>
        /// A warning when the certificate (<paramref name="what"/>) has run out or runs out within
        /// <paramref name="daysBefore"/> days; null otherwise. A certificate that has run out is not
        /// offered any more (<paramref name="needCertificate"/> becomes false).
        /// </summary>
        public static string GetWarningMessageBeforeCertEnd(string what, DateTime notAfter, int daysBefore, ref bool needCertificate)
        {
            var now = DateTime.Now;
            if (notAfter <= now)
            {
                needCertificate = false;
                return string.Format("{0} истёк {1:dd.MM.yyyy}.", what, notAfter);
            }
            var daysLeft = (int)Math.Ceiling((notAfter - now).TotalDays);
            if (daysLeft <= daysBefore)
                return string.Format("{0} истекает {1:dd.MM.yyyy} (осталось дней: {2}).", what, notAfter, daysLeft);
            return null;
        }
    }
}
