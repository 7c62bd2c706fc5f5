namespace Allabex.DbClient
{
    /// <summary>
    /// Server-specific type of a parameter, for values whose .NET type alone does not tell the
    /// server type to send.
    /// </summary>
    public enum DbSpecificType
    {
        /// <summary>
        /// The type follows from the value.
        /// </summary>
        Default = 0,

        /// <summary>
        /// Long text (PostgreSQL text, SQL Server nvarchar(max)).
        /// </summary>
        Text = 1
    }
}
