/*
 * Groups a license end date, a user count and a key string.
 */
using System;

namespace Allabex.WebNext.Core
{
    public class LicenseInfoDto
    {
        public DateTime endDate;
        public int usersCount;
        public string licenseKey;
    }
}
