/*
 * Defines a signature and certificate checker that exchanges string dictionaries, works on data
 * and detached signature streams, computes hashes by algorithm OID and reports messages through a
 * caller-supplied LoggerDelegate.
 */
using System.Collections.Generic;
using System.IO;

namespace Allabex.UploadService.Crypto
{
    /// <summary>
    /// isError separates error output from normal output, and parameters travel alongside the
    /// message text.
    /// </summary>
    public delegate void LoggerDelegate(bool isError, string message, object[] parameters);

    public interface ICryptoChecker
    {
        void InitializeLogger(LoggerDelegate ld);
        bool IsLoggerInitialized();
        IDictionary<string, string> CheckString(IDictionary<string, string> args);
        IDictionary<string, string> CheckStream(Stream data, Stream signature, IDictionary<string, string> args);
        IDictionary<string, string> CheckStream(Stream data, IDictionary<string, string> args);
        IDictionary<string, string> GetCertInfoFile(Stream signature, IDictionary<string, string> args);
        IDictionary<string, string> GetCertInfo(IDictionary<string, string> args);
        string GetHash(Stream data, string hashAlgOid);
        IDictionary<string, string> AssembleSignature(Stream signature, IDictionary<string, string> args);
        IDictionary<string, string> GetFeatureList();
        /// <summary>
        /// Dispose is declared directly rather than inherited from IDisposable, so a variable of
        /// this interface type cannot be used in a using statement.
        /// </summary>
        void Dispose();
    }
}
