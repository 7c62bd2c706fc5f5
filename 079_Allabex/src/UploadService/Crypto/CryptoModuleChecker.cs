/*
 * Adapts the crypto module's SignatureModule to the service's checker interface. Streams are read
 * to their end into memory, and signature bytes are turned into base64 so that file signatures and
 * argument signatures reach the module in the same form. Certificate lookups and signature
 * assembly take the signature the same way, and the feature list depends on the enableFeatures
 * flag given at construction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Allabex.CryptoModule.Lib;

namespace Allabex.UploadService.Crypto
{
    /// <summary>
    /// ICryptoChecker over the crypto module library. Signatures in args are base64; signature
    /// streams hold the signature bytes.
    /// </summary>
    public class CryptoModuleChecker : ICryptoChecker
    {
        private readonly SignatureModule module;
        private readonly bool enableFeatures;
        /// <summary>
        /// Not readonly, so InitializeLogger can replace it after the module is built.
        /// </summary>
        private LoggerDelegate logger;

        public CryptoModuleChecker(string mod, string proxyAddress, bool verbose, LoggerDelegate logger, bool enableFeatures)
        {
            this.logger = logger;
            this.enableFeatures = enableFeatures;
            // The lambda reads this.logger at each call, so a logger set later through
            // InitializeLogger also receives module messages; with no logger they are dropped.
            module = new SignatureModule(mod, proxyAddress, verbose, (isError, message, parameters) => this.logger?.Invoke(isError, message, parameters));
        }

        public void InitializeLogger(LoggerDelegate ld)
        {
            logger = ld;
        }

        public bool IsLoggerInitialized()
        {
            return logger != null;
        }

        /// <summary>
        /// args: data (text), signature (base64), codePage of the text (default 1251).
        /// </summary>
        public IDictionary<string, string> CheckString(IDictionary<string, string> args)
        {
            if (args == null) throw new ArgumentNullException(nameof(args));
            // Only the presence of the keys is checked; a present key holding null data is treated
            // as empty text.
            if (!args.ContainsKey("data")) throw new ArgumentNullException("data in args");
            if (!args.ContainsKey("signature")) throw new ArgumentNullException("signature in args");
            // A missing or non-numeric codePage falls back to 1251; for example codePage "65001"
            // encodes the text as UTF-8.
            int codePage = args.TryGetValue("codePage", out var cp) && int.TryParse(cp, out var value) ? value : 1251;
            var data = Encoding.GetEncoding(codePage).GetBytes(args["data"] ?? "");
            return module.Check(data, args["signature"]);
        }

        public IDictionary<string, string> CheckStream(Stream data, Stream signature, IDictionary<string, string> args)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            if (signature == null) throw new ArgumentNullException(nameof(signature));
            // Both streams are read whole into memory, each from its current position to its end.
            return module.Check(ReadAll(data), Convert.ToBase64String(ReadAll(signature)));
        }

        /// <summary>
        /// args: signature (base64) of the data.
        /// </summary>
        public IDictionary<string, string> CheckStream(Stream data, IDictionary<string, string> args)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            if (args == null) throw new ArgumentNullException(nameof(args));
            if (!args.ContainsKey("signature")) throw new ArgumentNullException("signature in args");
            return module.Check(ReadAll(data), args["signature"]);
        }

        public IDictionary<string, string> GetCertInfoFile(Stream signature, IDictionary<string, string> args)
        {
            return module.GetCertInfo(Convert.ToBase64String(ReadAll(signature)));
        }

        public IDictionary<string, string> GetCertInfo(IDictionary<string, string> args)
        {
            if (args == null) throw new ArgumentNullException(nameof(args));
            // A missing signature key passes null to the module.
            return module.GetCertInfo(args.TryGetValue("signature", out var signature) ? signature : null);
        }

        public string GetHash(Stream data, string hashAlgOid)
        {
            return module.GetHash(data, hashAlgOid);
        }

        public IDictionary<string, string> AssembleSignature(Stream signature, IDictionary<string, string> args)
        {
            if (args == null) throw new ArgumentNullException(nameof(args));
            // The cert argument is optional and passes null when absent.
            return module.Assemble(Convert.ToBase64String(ReadAll(signature)), args.TryGetValue("cert", out var cert) ? cert : null);
        }

        /// <summary>
        /// Empty when features are disabled.
        /// </summary>
        public IDictionary<string, string> GetFeatureList()
        {
            return enableFeatures ? module.GetFeatureList() : new Dictionary<string, string>();
        }

        public void Dispose()
        {
            module.Dispose();
        }

        private static byte[] ReadAll(Stream stream)
        {
            using (var ms = new MemoryStream())
            {
                // Copies from the current position; the stream itself stays open for its owner to
                // close.
                stream.CopyTo(ms);
                return ms.ToArray();
            }
        }
    }
}
