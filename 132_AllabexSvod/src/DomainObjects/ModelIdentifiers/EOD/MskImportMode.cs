namespace Allabex.Svod.DomainObjects.ModelIdentifiers.EOD
{
    /// <summary>
    /// What a scheduled import into the consolidated reports takes: the plan of financial and
    /// economic activity (PFXD) of a month.
    /// </summary>
    public enum MskImportMode
    {
        PFXDM
    }
}
