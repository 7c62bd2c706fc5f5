namespace Allabex.Core.Data.Pg
{
    /// <summary>
    /// Names the PostgreSQL data adapters use in the tables they fill.
    /// </summary>
    public static class PgDataAdapterMixin
    {
        /// <summary>
        /// Service column that carries the state of a row (new, changed, deleted).
        /// </summary>
        public const string STATE_KEY = "__state";
    }
}
