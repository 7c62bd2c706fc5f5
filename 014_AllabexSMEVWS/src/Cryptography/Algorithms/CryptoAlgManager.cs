/*
 * Keeps static tables of the known hash and signature algorithms, keyed by their enum IDs, and
 * throws when a lookup asks for an absent ID. For a certificate it returns a SignAlgInfo, which
 * pairs a signature algorithm with its hash algorithm. It chooses that pair from the public-key
 * OID first and from the signature algorithm OID otherwise. SignAlgInfo reads its algorithms back
 * through the same lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace Allabex.SMEV.WS.Cryptography.Algorithms
{
    public static class CryptoAlgManager
    {
        /// <summary>
        /// The table is built once during type initialization. If two entries shared an ID,
        /// ToDictionary would throw, and every later use of the class would fail.
        /// </summary>
        private static readonly Dictionary<HashAlgID, HashAlg> HashAlgs = GetHashAlgs();

        private static Dictionary<HashAlgID, HashAlg> GetHashAlgs()
        {
            var list = new List<HashAlg>
            {
                new HashAlg(HashAlgID.GOST_R_3411_94,       CryptoConstants.HASH_OID_GOST_R_3411_94,       CryptoConstants.HASH_URN_GOST_R_3411_94),
                new HashAlg(HashAlgID.GOST_R_3411_2012_256, CryptoConstants.HASH_OID_GOST_R_3411_2012_256, CryptoConstants.HASH_URN_GOST_R_3411_2012_256),
                new HashAlg(HashAlgID.GOST_R_3411_2012_512, CryptoConstants.HASH_OID_GOST_R_3411_2012_512, CryptoConstants.HASH_URN_GOST_R_3411_2012_512),
            };

            return list.ToDictionary(alg => (HashAlgID)alg.AlgID, alg => alg);
        }

        public static HashAlg GetHashAlg(HashAlgID hashAlgID)
        {
            return GetCryptoAlg(HashAlgs, hashAlgID);
        }

        private static readonly Dictionary<SignAlgID, SignAlg> SignAlgs = GetSignAlgs();

        private static Dictionary<SignAlgID, SignAlg> GetSignAlgs()
        {
            var list = new List<SignAlg>()
            {
                new SignAlg(SignAlgID.GOST_R_3410_94,       CryptoConstants.SIGN_OID_GOST_R_3410_94,       CryptoConstants.SIGN_URN_GOST_R_3410_94),
                new SignAlg(SignAlgID.GOST_R_3410_2001,     CryptoConstants.SIGN_OID_GOST_R_3410_2001,     CryptoConstants.SIGN_URN_GOST_R_3410_2001),
                new SignAlg(SignAlgID.GOST_R_3410_2012_256, CryptoConstants.SIGN_OID_GOST_R_3410_2012_256, CryptoConstants.SIGN_URN_GOST_R_3410_2012_256),
                new SignAlg(SignAlgID.GOST_R_3410_2012_512, CryptoConstants.SIGN_OID_GOST_R_3410_2012_512, CryptoConstants.SIGN_URN_GOST_R_3410_2012_512)
            };

            return list.ToDictionary(alg => (SignAlgID)alg.AlgID, alg => alg);
        }

        public static SignAlg GetSignAlg(SignAlgID signAlgID)
        {
            return GetCryptoAlg(SignAlgs, signAlgID);
        }

        /// <summary>
        /// Both tables use this lookup, and the struct constraint admits their enum key types. An
        /// ID with no entry throws a general Exception naming the ID instead of returning null.
        /// </summary>
        private static TCryptoAlg GetCryptoAlg<TCryptoAlg, TID>(Dictionary<TID, TCryptoAlg> algs, TID algID)
            where TCryptoAlg : CryptoAlg
            where TID : struct
        {
            if (algs == null)
                throw new ArgumentNullException("algs");

            TCryptoAlg alg;
            if (algs.TryGetValue(algID, out alg))
                return alg;

            throw new Exception($"Алгоритм {algID} не найден.");
        }

        /// <summary>
        /// Builds a new list on every call. For example, GOST_R_3410_2001 is paired with
        /// GOST_R_3411_94, so its DigestMethod is the 34.11-94 hash URN.
        /// </summary>
        private static List<SignAlgInfo> GetSignAlgInfos()
        {
            var list = new List<SignAlgInfo>
            {
                new SignAlgInfo(SignAlgID.GOST_R_3410_94,        HashAlgID.GOST_R_3411_94),
                new SignAlgInfo(SignAlgID.GOST_R_3410_2001,      HashAlgID.GOST_R_3411_94),
                new SignAlgInfo(SignAlgID.GOST_R_3410_2012_256,  HashAlgID.GOST_R_3411_2012_256),
                new SignAlgInfo(SignAlgID.GOST_R_3410_2012_512,  HashAlgID.GOST_R_3411_2012_512),
            };

            return list;
        }

        public static SignAlgInfo GetSignAlgInfo(X509Certificate2 certificate)
        {
            if (certificate == null)
                throw new ArgumentNullException("certificate");

            // The lookup uses the algorithm of the certificate's public key; the algorithm that
            // signed the certificate is used only when the key algorithm is not a known GOST one.
            SignAlgID keySignAlgID;
            // The Oid and its Value are both checked because TryGetValue throws on a null key. A
            // certificate without a key OID goes to the fallback instead.
            if (certificate.PublicKey.Oid != null && certificate.PublicKey.Oid.Value != null
                && PublicKeySignAlgs.TryGetValue(certificate.PublicKey.Oid.Value, out keySignAlgID))
                return GetSignAlgInfos().Single(algInfo => algInfo.SignAlgID == keySignAlgID);

            string signOID = certificate.SignatureAlgorithm.Value;

            return GetSignAlgInfo(signOID);
        }

        /// <summary>
        /// Keys use the dictionary's default case-sensitive comparer, unlike the case-insensitive
        /// fallback match.
        /// </summary>
        private static readonly Dictionary<string, SignAlgID> PublicKeySignAlgs = new Dictionary<string, SignAlgID>
        {
            { "1.2.643.2.2.20",    SignAlgID.GOST_R_3410_94 },
            { "1.2.643.2.2.19",    SignAlgID.GOST_R_3410_2001 },
            { "1.2.643.7.1.1.1.1", SignAlgID.GOST_R_3410_2012_256 },
            { "1.2.643.7.1.1.1.2", SignAlgID.GOST_R_3410_2012_512 },
        };

        private static SignAlgInfo GetSignAlgInfo(string signOID)
        {
            var list = GetSignAlgInfos();

            // Compares with each entry's SignAlg.OID, ignoring case. A null OID matches nothing,
            // because Equals returns false for null.
            var algInfos = list.Where(algInfo => algInfo.SignAlg.OID.Equals(signOID, StringComparison.OrdinalIgnoreCase)).ToList();

            // No match, or more than one when two entries share an OID, raises the same exception,
            // so no entry is picked arbitrarily.
            if (algInfos.Count != 1)
            {
                throw new Exception("Не найдено описание алгоритма цифровой подписи \"" + signOID + "\"");
            }

            return algInfos[0];
        }
    }

    /// <summary>
    /// Stores only the two IDs. The algorithms, DigestMethod and SignatureMethod are fetched from
    /// CryptoAlgManager on each read, so an unknown ID throws there and not in the constructor.
    /// </summary>
    public class SignAlgInfo
    {
        public SignAlgID SignAlgID { get; }

        public SignAlg SignAlg { get => CryptoAlgManager.GetSignAlg(SignAlgID); }

        public HashAlgID HashAlgID {  get; }

        public HashAlg HashAlg { get => CryptoAlgManager.GetHashAlg(HashAlgID); }

        public string DigestMethod { get => HashAlg.URN; }

        public string SignatureMethod { get => SignAlg.URN; }

        public SignAlgInfo(SignAlgID signAlgID, HashAlgID hashAlgID)
        {
            SignAlgID = signAlgID;

            HashAlgID = hashAlgID;
        }
    }
}
