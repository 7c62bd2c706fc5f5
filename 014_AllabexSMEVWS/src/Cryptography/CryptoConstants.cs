/*
 * Pairs each hash and signature algorithm with a URN string and a dotted OID. CryptoAlgManager
 * builds its HashAlg and SignAlg tables from these pairs.
 */
namespace Allabex.SMEV.WS.Cryptography
{
    public static class CryptoConstants
    {
        /// <summary>
        /// SignAlgInfo reports each URN back as DigestMethod or SignatureMethod, so editing one
        /// changes what those properties return.
        /// </summary>
        public const string HASH_URN_GOST_R_3411_94 = "http://www.w3.org/2001/04/xmldsig-more#gostr3411"; //ГОСТ Р 34.11-94
        public const string HASH_OID_GOST_R_3411_94 = "1.2.643.2.2.9";

        public const string SIGN_URN_GOST_R_3410_94 = "http://www.w3.org/2001/04/xmldsig-more#gostr341094-gostr3411"; //ГОСТ Р 34.10-94
        /// <summary>
        /// The certificate fallback compares the SIGN_OID values, ignoring case, with a
        /// certificate's signature algorithm OID.
        /// </summary>
        public const string SIGN_OID_GOST_R_3410_94 = "1.2.643.2.2.4";

        public const string SIGN_URN_GOST_R_3410_2001 = "http://www.w3.org/2001/04/xmldsig-more#gostr34102001-gostr3411"; //ГОСТ Р 34.10-2001
        public const string SIGN_OID_GOST_R_3410_2001 = "1.2.643.2.2.3";

        public const string HASH_URN_GOST_R_3411_2012_256 = "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34112012-256"; //ГОСТ Р 34.11-2012 256
        public const string HASH_OID_GOST_R_3411_2012_256 = "1.2.643.7.1.1.2.2";

        public const string HASH_URN_GOST_R_3411_2012_512 = "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34112012-512"; //ГОСТ Р 34.11-2012 512
        public const string HASH_OID_GOST_R_3411_2012_512 = "1.2.643.7.1.1.2.3";

        public const string SIGN_URN_GOST_R_3410_2012_256 = "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34102012-gostr34112012-256"; //ГОСТ Р 34.10-2012 256
        public const string SIGN_OID_GOST_R_3410_2012_256 = "1.2.643.7.1.1.3.2";

        public const string SIGN_URN_GOST_R_3410_2012_512 = "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34102012-gostr34112012-512"; //ГОСТ Р 34.10-2012 512
        public const string SIGN_OID_GOST_R_3410_2012_512 = "1.2.643.7.1.1.3.3";
    }
}
