namespace Allabex.Svod.Utils.Enums
{
    /// <summary>
    /// What an export of the document exchange writes: a SQL script, or the control dictionary
    /// (the universal dictionaries' own exchange).
    /// </summary>
    public enum DataSourceTypeEOD
    {
        SqlScript,
        CONTRO_DICTION
    }
}
