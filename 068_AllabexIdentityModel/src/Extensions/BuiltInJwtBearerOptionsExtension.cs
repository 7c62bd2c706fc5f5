/*
 * Turns BuiltInJwtBearerOptions into signing material, and the algorithm name decides the key
 * kind. Names beginning with RSA, in any case, use PEM key files read from disk; all other names
 * use the shared SecurityKey string. SigningKey picks the private key for issuing tokens and
 * ValidationSigningKey picks the public one for checking them, while symmetric setups use the same
 * key for both.
 */
using System;
using Allabex.IdentityModel.Configuration;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.IdentityModel.Tokens;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Allabex.IdentityModel.Extensions {
    public static class BuiltInJwtBearerOptionsExtension {

        public static bool IsAsymmetricAlgorithm(this BuiltInJwtBearerOptions options)
        {
            return options.SecurityAlgorithm.StartsWith("RSA", StringComparison.OrdinalIgnoreCase);
        }

        public static RsaSecurityKey RsaPublicKey(this BuiltInJwtBearerOptions options)
        {
            // With no file path configured the result is null rather than an error, so callers get
            // a null key.
            if (options.PublicKeyPemFile == null)
            {
                return null;
            }
            RSA rsa = RSA.Create();
            rsa.ImportFromPem(File.ReadAllText(options.PublicKeyPemFile));
            return new RsaSecurityKey(rsa);
        }
        public static RsaSecurityKey RsaPrivateKey(this BuiltInJwtBearerOptions options)
        {
            if (options.PrivateKeyPemFile == null)
            {
                return null;
            }
            RSA rsa = RSA.Create();
            rsa.ImportFromPem(File.ReadAllText(options.PrivateKeyPemFile));
            return new RsaSecurityKey(rsa);
        }
        public static SymmetricSecurityKey SymmetricSecurityKey(this BuiltInJwtBearerOptions options)
        {
            // The key bytes are the UTF-8 encoding of the string; a null or empty string gives
            // null.
            if (!string.IsNullOrEmpty(options.SecurityKey)) {
                return new SymmetricSecurityKey(Encoding.UTF8.GetBytes(options.SecurityKey));
            }
            return null;
        }
        public static SecurityKey SigningKey(this BuiltInJwtBearerOptions options) {
            if (options.IsAsymmetricAlgorithm()) {
                return options.RsaPrivateKey();
            }
            return options.SymmetricSecurityKey();
        }

        public static SecurityKey ValidationSigningKey(this BuiltInJwtBearerOptions options) {
            if (options.IsAsymmetricAlgorithm()) {
                return options.RsaPublicKey();
            }
            return options.SymmetricSecurityKey();
        }
    }
}
