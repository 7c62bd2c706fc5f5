namespace Allabex.DbClient
{
    /// <summary>
    /// What the SQL trace records for a connection.
    /// </summary>
    public class SniffMode
    {
        /// <summary>
        /// Whether the trace keeps the results of the queries as well as their text.
        /// </summary>
        public bool WithResults { get; set; }

        /// <summary>
        /// Whether the trace shows the hidden (service) queries too.
        /// </summary>
        public bool ShowHidden { get; set; }
    }
}
