using System.Collections.Generic;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// Result of an operation on users' certificates: the report for the user, the authorization
    /// service the certificates are also registered at (null when none is set) and the links the
    /// operation went over.
    /// </summary>
    public class AdministrationCertificateOutcome
    {
        public HtmlResult HtmlResult { get; set; }

        public string AuthService { get; set; }

        public List<string> List { get; set; }

        /// <summary>
        /// The web server answered; false: the connection failed and the report tells why.
        /// </summary>
        public bool ActiveServer { get; set; }

        /// <summary>The site the application server runs in.</summary>
        public string CurrentSite { get; set; }
    }
}
