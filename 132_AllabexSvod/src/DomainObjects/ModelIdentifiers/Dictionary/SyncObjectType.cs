namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary
{
    /// <summary>
    /// The kinds of the objects synchronised (<see cref="SyncOptionsIdentifier.ObjectType"/>).
    /// </summary>
    public static class SyncObjectType
    {
        /// <summary>A universal dictionary synchronised with IXTEREN (its rows are updated from there once the settings are saved).</summary>
        public const int IXTEREN = 0;
    }
}
