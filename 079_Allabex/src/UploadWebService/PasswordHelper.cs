using System;
using System.Security.Cryptography;
using System.Text;
using Allabex.UploadService.Configuration;

namespace Allabex.UploadWebService
{
    /// <summary>
    /// Password check against the configured credentials. With AuthorizationUseHashPassword the
    /// config holds the hash that HashPassword gives (hex SHA-256 of the UTF-8 password).
    /// </summary>
    public static class PasswordHelper
    {
        public static string HashPassword(string password)
        {
            return Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(password ?? "")));
        }

        public static bool CheckPassword(string password, IConfigFileSettings settings)
        {
            var expected = settings.AuthorizationCredentials?.Password ?? "";
            if (settings.AuthorizationUseHashPassword)
            {
                return HashPassword(password).Equals(expected, StringComparison.OrdinalIgnoreCase);
            }
            return (password ?? "") == expected;
        }
    }
}
