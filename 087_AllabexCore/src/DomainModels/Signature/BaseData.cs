using System;

namespace Allabex.Core.DomainModels.Signature
{
    /// <summary>
    /// What every item exchanged with the browser signer carries: the document it belongs to, the
    /// SignedInfo block of an XML-DSig style signature, the hash and signature the signer made,
    /// and the error of the item.
    /// </summary>
    [Serializable]
    public class BaseData
    {
        /// <summary>
        /// Link (key) of the signed document within its object.
        /// </summary>
        public string Link;

        /// <summary>
        /// Reference the SignedInfo block is built from; empty for a plain signature.
        /// </summary>
        public string SignedInfo;

        /// <summary>
        /// Kind of the SignedInfo block as kept in the database (by signature algorithm).
        /// </summary>
        public int SignedInfoType;

        /// <summary>
        /// The signer makes an enveloped XML signature over the document itself.
        /// </summary>
        public bool XmlSign;

        /// <summary>
        /// Hash of the data, Base64.
        /// </summary>
        public string Hash;

        /// <summary>
        /// Signature the signer made, Base64.
        /// </summary>
        public string Signature;

        /// <summary>
        /// Why the item cannot be signed; null when it can.
        /// </summary>
        public string Error;
    }
}
