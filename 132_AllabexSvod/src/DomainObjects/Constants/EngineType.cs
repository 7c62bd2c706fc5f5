namespace Allabex.Svod.DomainObjects.Constants
{
    /// <summary>
    /// What an exchange format runs on (TYPE_ENGINE of the form's formats).
    /// </summary>
    public enum EngineType : byte
    {
        None = 0,
        /// <summary>SQL of the database.</summary>
        Sql
    }
}
