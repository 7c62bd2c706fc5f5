namespace Allabex.Svod.Utils.Settings.EDS
{
    /// <summary>
    /// How reports are signed (the server options EDS_TYPE, EDS_FILTER_OID, EDS_SECRET_KEY_VALIDITY,
    /// EDS_TSP_SERVER and EDS_ISSUER): the kind of signature, which certificates may sign and the
    /// time-stamp server.
    /// </summary>
    public class EdsSignSettings
    {
        /// <summary>Kind of the signature (EDS_TYPE).</summary>
        public int EdsType { get; set; }

        /// <summary>OIDs a certificate must hold, comma separated (empty: any).</summary>
        public string EdsFilterOID { get; set; }

        /// <summary>Days the secret key stays valid from the certificate's start (EDS_SECRET_KEY_VALIDITY).</summary>
        public int SecretKeyValidity { get; set; }

        /// <summary>Address of the time-stamp server (empty: none).</summary>
        public string EdsTspServer { get; set; }

        /// <summary>Issuers a certificate must come from, semicolon separated (empty: any).</summary>
        public string EdsIssuer { get; set; }
    }
}
