namespace Allabex.Core.Data
{
    /// <summary>
    /// How far a data source is in being connected.
    /// </summary>
    public enum DataSourceState
    {
        /// <summary>
        /// Not connected yet.
        /// </summary>
        None = 0,

        /// <summary>
        /// Connected, but the complex (database of the group) still has to be chosen.
        /// </summary>
        NeedComplexSelection = 1,

        /// <summary>
        /// Connected.
        /// </summary>
        Connected = 2,

        /// <summary>
        /// Connected and ready for commands.
        /// </summary>
        Ready = 3
    }
}
