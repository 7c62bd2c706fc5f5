using Allabex.Core;
using Microsoft.Extensions.Configuration;

namespace Allabex.WebNext.Core
{
    /// <summary>
    /// The running web application: the application context of a web host, with the host's
    /// configuration; it is the web core's context too (Allabex.Core.WebNext), so the modules written
    /// on that core see the same application.
    /// </summary>
    public class WebApplicationContext : Allabex.Core.WebNext.Models.WebApplicationContext
    {
        /// <summary>
        /// The context of the running web application; null until the host sets one.
        /// </summary>
        public new static WebApplicationContext Current
        {
            get => ApplicationContext.Current as WebApplicationContext;
            set => ApplicationContext.Current = value;
        }

        /// <summary>
        /// The application takes licences (its licensing mode is not None).
        /// </summary>
        public bool UseLicensing => LicensingMode != Allabex.DbClient.LicensingMode.None;

        /// <summary>
        /// The application is for the system administrator only (database administration), who
        /// reads the users' mail in the general view.
        /// </summary>
        public bool SysAdminOnly { get; set; }

        /// <summary>
        /// The application works with no choice of the complex's items: a sign-in connects at once.
        /// </summary>
        public bool IgnoreComplex { get; set; }

        /// <summary>
        /// The dates of the last updates of the complex's items, as the first licensed connect of a session gave them.
        /// </summary>
        public Allabex.Core.DomainObjects.ComplexDates ComplexUpdDates { get; set; }
    }
}
