using System;

namespace Allabex.DbClient
{
    /// <summary>
    /// How a connection takes its licence. Flags combine, for example Activation | Localhost.
    /// </summary>
    [Flags]
    public enum LicensingMode
    {
        /// <summary>
        /// No licence is taken for the connection.
        /// </summary>
        None = 0,

        /// <summary>
        /// Licence by activation.
        /// </summary>
        Activation = 1,

        /// <summary>
        /// Licence bound to the local host.
        /// </summary>
        Localhost = 2,

        /// <summary>
        /// Licence taken by the integrated (server side) check.
        /// </summary>
        Integrated = 4,

        /// <summary>
        /// Licence that only checks the user count is not exceeded.
        /// </summary>
        NotExceedUserCount = 8,

        /// <summary>
        /// Licence of the SMEV exchange application.
        /// </summary>
        SmevApplication = 16,

        /// <summary>
        /// Licence of a system (service) connection.
        /// </summary>
        System = 32
    }
}
