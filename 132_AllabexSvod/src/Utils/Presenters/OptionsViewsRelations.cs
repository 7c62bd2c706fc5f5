namespace Allabex.Svod.Utils.Presenters
{
    /// <summary>
    /// Relation IDs of the option screens a report table opens (each is the name of the relation).
    /// </summary>
    public static class OptionsViewsRelations
    {
        public const string SELECT_COLUMN_GROUPS = "SELECT_COLUMN_GROUPS";
    }
}
