namespace Aspose.Words
{
    /// <summary>
    /// Specifies the type of a digital signature.
    /// </summary>
    public enum DigitalSignatureType
    {
        /// <summary>
        /// The signature type is not known.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// A CryptoAPI signature.
        /// </summary>
        CryptoApi = 1,
        /// <summary>
        /// An XmlDsig signature.
        /// </summary>
        XmlDsig = 2
    }
}
