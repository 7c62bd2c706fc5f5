/*
 * Turns a string into a salted PBKDF2-HMAC-SHA256 hash stored as one text value, and checks a
 * password by deriving the hash again with the stored salt. Both methods must use the same salt
 * size, hash size, iteration count and delimiter, or values stored earlier stop verifying.
 */
using Microsoft.AspNetCore.Cryptography.KeyDerivation;
using System;
using System.Security.Cryptography;

namespace Allabex.ServiceFias
{
    public class HashManager
    {
        /// <summary>
        /// A 16-byte salt encodes to 24 Base64 characters and the 32-byte hash to 44, so each
        /// stored value is 24 + 1 + 44 = 69 characters.
        /// </summary>
        private const int SaltSize = 16;
        private const int HashSize = 32;
        private const int Iterations = 350000;
        private const string Delimiter = ":";

        /// <summary>
        /// Хэшировать строку
        /// </summary>
        public static string HashString(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                throw new ArgumentException("Текст не может быть пустым");
            }

            byte[] salt = RandomNumberGenerator.GetBytes(SaltSize);
            byte[] hash = KeyDerivation.Pbkdf2(
                text,
                salt,
                KeyDerivationPrf.HMACSHA256,
                Iterations,
                HashSize
            );

            string saltString = Convert.ToBase64String(salt);
            string hashString = Convert.ToBase64String(hash);

            return $"{saltString}{Delimiter}{hashString}";
        }

        /// <summary>
        /// Проверить пароль с его хешем
        /// </summary>
        public static bool VerifyPassword(string password, string storedHash)
        {
            if (string.IsNullOrEmpty(password))
            {
                return false;
            }

            if (string.IsNullOrEmpty(storedHash))
            {
                return false;
            }

            var parts = storedHash.Split(Delimiter);
            // Base64 never contains a colon, so a well-formed value splits into exactly two parts;
            // any other count returns false.
            if (parts.Length != 2)
            {
                return false;
            }

            string saltString = parts[0];
            string hashString = parts[1];

            byte[] salt = Convert.FromBase64String(saltString);

            // Uses the same PRF, iteration count and length as HashString, so the same password
            // and salt give the same bytes.
            byte[] inputHash = KeyDerivation.Pbkdf2(
                password,
                salt,
                KeyDerivationPrf.HMACSHA256,
                Iterations,
                HashSize
            );

            string inputHashString = Convert.ToBase64String(inputHash);

            return string.Equals(inputHashString, hashString, StringComparison.Ordinal);
        }
    }
}
