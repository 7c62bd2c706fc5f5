using System.Collections.Generic;

namespace Allabex.Core.Addins.Egrul
{
    /// <summary>
    /// Settings of the legal-entity register (section "Egrul"): the address of the register's SOAP
    /// service, and other addresses for the dictionaries that load from another source.
    /// </summary>
    public class EgrulSettings
    {
        public const string NAME = "Egrul";

        /// <summary>
        /// Address of the register's SOAP service.
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// Address of the service by dictionary code, for the dictionaries not loaded from <see cref="Url"/>.
        /// </summary>
        public Dictionary<string, string> Sources { get; set; } = new Dictionary<string, string>();
    }
}
