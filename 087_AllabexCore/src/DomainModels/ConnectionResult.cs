namespace Allabex.Core.DomainModels
{
    /// <summary>
    /// Outcome of a user's sign-in to a database.
    /// </summary>
    public enum ConnectionResult
    {
        /// <summary>
        /// Signed in to the database.
        /// </summary>
        Success = 0,

        /// <summary>
        /// Signed in as a manager of the database list (the master database is reachable).
        /// </summary>
        MasterDbAccess = 1,

        /// <summary>
        /// Signed in to the master database without manager rights.
        /// </summary>
        MasterDbWithoutAccess = 2,

        /// <summary>
        /// Wrong login or password.
        /// </summary>
        InvalidCredentials = 3,

        /// <summary>
        /// The user is locked.
        /// </summary>
        UserBlocked = 4,

        /// <summary>
        /// The user may not work with the database.
        /// </summary>
        AccessDenied = 5,

        /// <summary>
        /// The password has to be changed before work.
        /// </summary>
        ChangePasswordRequired = 6
    }
}
