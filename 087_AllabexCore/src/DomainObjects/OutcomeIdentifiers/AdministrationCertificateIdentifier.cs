using System;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// Identifies the administration of users' certificates on a web (IIS) server: the server and
    /// its application server, the site chosen, and the server account the settings are made with.
    /// </summary>
    [Serializable]
    public class AdministrationCertificateIdentifier : IOutcomeIdentifier
    {
        public string Host { get; set; }

        public string AppServer { get; set; }

        public string AppServerName { get; set; }

        public int? Port { get; set; }

        /// <summary>The site the user chose; null: none.</summary>
        public string SelectedSite { get; set; }

        /// <summary>The site the application server runs in.</summary>
        public string CurrentSite { get; set; }

        /// <summary>The list of the server's sites is to come back with the data.</summary>
        public bool GetSites { get; set; }

        public string IISUserName { get; set; }

        public string IISUserPassword { get; set; }

        /// <summary>Folder of the IIS profile.</summary>
        public string Dir { get; set; }
    }
}
