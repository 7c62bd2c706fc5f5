/*
 * Holds one algorithm's numeric ID with its OID and URN strings. SignAlg and HashAlg pass their
 * enum value cast to int, and CryptoAlgManager casts it back to build its lookup keys.
 */
using System;

namespace Allabex.SMEV.WS.Cryptography.Algorithms
{
    public class SignAlg : CryptoAlg
    {
        public SignAlg(SignAlgID signAlgID, string oid, string urn) : base((int)signAlgID, oid, urn)
        { }
    }

    public class HashAlg : CryptoAlg
    {
        public HashAlg(HashAlgID hashAlgID, string oid, string urn) : base((int)hashAlgID, oid, urn)
        { }
    }

    public class CryptoAlg
    {
        public int AlgID { get; }

        public string OID { get; }

        public string URN { get; }

        /// <summary>
        /// A null, empty or whitespace OID or URN throws ArgumentNullException, so every instance
        /// has both strings set.
        /// </summary>
        public CryptoAlg(int algID, string oid, string urn)
        {
            if (string.IsNullOrWhiteSpace(oid))
                throw new ArgumentNullException("oid");

            if (string.IsNullOrWhiteSpace(urn))
                throw new ArgumentNullException("urn");

            AlgID = algID;
            OID = oid;
            URN = urn;
        }

        public override string ToString()
        {
            return $"AlgID: {AlgID}, OID: {OID}, URN: {URN}";
        }
    }
}
