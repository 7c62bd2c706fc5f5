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
    }
}
