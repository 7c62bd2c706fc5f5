using Allabex.Core.DomainObjects.BPMS;

namespace Allabex.Svod.DomainModels.EOD
{
    /// <summary>
    /// How the reports are sent to the estimates (Smeta) service to be calculated: the service, its server, database and
    /// user, and the request of the macro it runs.
    /// </summary>
    public class SmetaServiceSettings
    {
        /// <summary>The address of the service.</summary>
        public string Service { get; set; }

        public string Server { get; set; }

        public string Base { get; set; }

        public string Login { get; set; }

        public string Password { get; set; }

        /// <summary>The request of the macro the service runs.</summary>
        public BPMSMacroRequest MacroRequest { get; set; }
    }
}
