/*
 * Implements ICryptoChecker by forwarding each call to static methods on CheckerParamsDictionary,
 * passing streams, argument dictionaries and hash OIDs through and returning results unchanged.
 * Logger setup and status go to WinCryptoNLogWrapper's static members, so they are shared across
 * instances. The feature flag is the only instance state.
 */
using System.Collections.Generic;
using System.IO;
using Allabex.UploadService.Misc;
using Allabex.WinCrypto;
using Allabex.WinCrypto.Misc;
using NLog;

namespace Allabex.UploadService.Crypto
{
    class WinCryptoChecker: ICryptoChecker
    {
        /// <summary>
        /// Set once by the constructor; when false, GetFeatureList skips the library and reports no
        /// features.
        /// </summary>
        private bool _enableFeatures;

        public WinCryptoChecker(bool enableFeatures)
        {
            _enableFeatures = enableFeatures;
        }

        public IDictionary<string, string> CheckString(IDictionary<string, string> args)
        {
            return CheckerParamsDictionary.CheckString(args);
        }

        public IDictionary<string, string> CheckStream(Stream data, Stream signature, IDictionary<string, string> args)
        {
            return CheckerParamsDictionary.CheckStream(data, signature, args);
        }

        public IDictionary<string, string> CheckStream(Stream data, IDictionary<string, string> args)
        {
            return CheckerParamsDictionary.CheckStream(data, args);
        }

        public string GetHash(Stream data, string hashAlgOid)
        {
            return CheckerParamsDictionary.GetHash(data, hashAlgOid);
        }

        public void InitializeLogger(LoggerDelegate ld)
        {
            // Passing ld.Invoke as a method group lets the delegate convert to the callback type
            // the wrapper expects.
            WinCryptoNLogWrapper.Initialize(ld.Invoke);
        }

        public bool IsLoggerInitialized()
        {
            return WinCryptoNLogWrapper.IsInitialized;
        }

        public IDictionary<string, string> GetCertInfoFile(Stream signature, IDictionary<string, string> args)
        {
            return CheckerParamsDictionary.GetCertInfoFile(signature, args);
        }

        public IDictionary<string, string> GetCertInfo(IDictionary<string, string> args)
        {
            return CheckerParamsDictionary.GetCertInfo(args);
        }

        public IDictionary<string, string> AssembleSignature(Stream signature, IDictionary<string, string> args)
        {
            return CheckerParamsDictionary.AssembleSignature(signature, args);
        }

        public IDictionary<string, string> GetFeatureList()
        {
            // A fresh empty dictionary each call, so callers can modify it without side effects.
            return _enableFeatures ? CheckerParamsDictionary.GetFeatureList() : new Dictionary<string, string>();
        }

        /// <summary>
        /// Nothing to release, since the class holds only a bool.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
