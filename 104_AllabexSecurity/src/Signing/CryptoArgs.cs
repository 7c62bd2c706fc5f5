namespace Allabex.Security.Signing;

/// <summary>
/// How a signing call is made: for which user (and session tag) of the signing service, what is
/// signed, which certificates go into the signature and what it carries besides.
/// </summary>
public class CryptoArgs
{
    /// <summary>
    /// Which certificates the signature carries.
    /// </summary>
    public enum TypeCertsInclude
    {
        /// <summary>None.</summary>
        t_exclude_all,

        /// <summary>The signer's certificate.</summary>
        t_include_sign
    }

    /// <summary>
    /// What the data handed for signing is.
    /// </summary>
    public enum TypeSign
    {
        /// <summary>The data itself.</summary>
        t_data,

        /// <summary>A hash of the data, made beforehand.</summary>
        t_hash
    }

    /// <summary>
    /// User of the signing service.
    /// </summary>
    public string User { get; set; }

    /// <summary>
    /// Tag of the session the user's access belongs to (the user of the application).
    /// </summary>
    public string Tag { get; set; }

    public TypeCertsInclude CertInclude { get; set; } = TypeCertsInclude.t_include_sign;

    public TypeSign WhatSign { get; set; } = TypeSign.t_data;

    /// <summary>
    /// The signature gets a time stamp (enhanced signature).
    /// </summary>
    public bool Enhanced { get; set; }

    /// <summary>
    /// A CAdES (CMS) signature; otherwise a bare signature value.
    /// </summary>
    public bool Cades { get; set; } = true;

    /// <summary>
    /// Extra signed attributes: OID (dotted) to Base64 value; null for none.
    /// </summary>
    public Dictionary<string, string> SignedAttributes { get; set; }

    /// <summary>
    /// OID of the hash algorithm for hashing.
    /// </summary>
    public string HashAlgOid { get; set; }
}
