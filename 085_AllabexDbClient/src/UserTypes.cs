using System;

namespace Allabex.DbClient
{
    /// <summary>
    /// Kinds of database user. Flags combine; each set flag except None is one role of the user.
    /// </summary>
    [Flags]
    public enum UserTypes
    {
        /// <summary>
        /// Ordinary user with no special role.
        /// </summary>
        None = 0,

        /// <summary>
        /// Database administrator.
        /// </summary>
        Administrator = 1,

        /// <summary>
        /// System user of the SysNeOracle kind.
        /// </summary>
        SysNeOracle = 2,

        /// <summary>
        /// System user of the SysNeOle kind.
        /// </summary>
        SysNeOle = 4,

        /// <summary>
        /// Manager of the database list.
        /// </summary>
        DBManager = 8,

        /// <summary>
        /// Customer.
        /// </summary>
        Customer = 16,

        /// <summary>
        /// Developer.
        /// </summary>
        Developer = 32,

        /// <summary>
        /// Provider.
        /// </summary>
        Provider = 64,

        /// <summary>
        /// A user whose data are kept apart, in a database of the user's own.
        /// </summary>
        UserWithSeparatedData = 128
    }
}
