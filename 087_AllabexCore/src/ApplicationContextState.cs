using System.Collections.Generic;

namespace Allabex.Core
{
    /// <summary>
    /// The state of a running application kept on its context: what it is, how it started and
    /// whether the user is in.
    /// </summary>
    public abstract class ApplicationContextState : ApplicationContext
    {
        /// <summary>
        /// Numbers of the products (projects) the framework serves.
        /// </summary>
        public enum ProjectNumbers
        {
            Unknown = 0,

            Budget = 1
        }

        /// <summary>
        /// The kind of application the context belongs to.
        /// </summary>
        public abstract override ApplicationType ApplicationType { get; }

        /// <summary>
        /// Product number of the running application.
        /// </summary>
        public ProjectNumbers ProjectNumber { get; set; }

        /// <summary>
        /// Title of the application's windows and messages.
        /// </summary>
        public string AppTitle { get; set; }

        /// <summary>
        /// Name of the assembly whose file version is the application's version; empty when the
        /// version is not read from a file.
        /// </summary>
        public override string VersionFileName { get; set; }

        /// <summary>
        /// The application runs only with a licence granted to its product.
        /// </summary>
        public bool UseLicensing { get; set; }

        /// <summary>
        /// Compares application versions for the update system; null uses the default order.
        /// </summary>
        public IComparer<string> AppVersionComparer { get; set; }

        /// <summary>
        /// The version of the application server is still to be compared with the application's
        /// own (cleared after the first mismatch).
        /// </summary>
        public bool CheckServiceVersion { get; set; } = true;

        /// <summary>
        /// The user has logged in.
        /// </summary>
        public bool IsAuthenticated { get; set; }

        /// <summary>
        /// The main window runs.
        /// </summary>
        public bool IsRunning { get; set; }

        /// <summary>
        /// The application works without its servers.
        /// </summary>
        public bool IsOffline { get; set; }
    }
}
