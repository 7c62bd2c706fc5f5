using System;

namespace Allabex.Core.DomainModels.Signature
{
    /// <summary>
    /// The machine-readable power of attorney (MCHD) a signer acts under: its number, who issued it
    /// to whom and how long it is valid. Sent by the browser signer with the certificate.
    /// </summary>
    [Serializable]
    public class MchdData
    {
        /// <summary>
        /// Number (GUID) of the power of attorney in the registry.
        /// </summary>
        public string Number { get; set; }

        /// <summary>
        /// INN of the principal who issued the power of attorney.
        /// </summary>
        public string PrincipalInn { get; set; }

        /// <summary>
        /// Name of the representative the power of attorney is issued to.
        /// </summary>
        public string Representative { get; set; }

        public string ValidFrom { get; set; }

        public string ValidTo { get; set; }
    }
}
