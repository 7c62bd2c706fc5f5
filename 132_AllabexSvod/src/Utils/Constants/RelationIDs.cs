namespace Allabex.Svod.Utils.Constants
{
    /// <summary>
    /// Relation IDs a view asks its presenter to open a related screen by (each is the name of the relation).
    /// </summary>
    public static class RelationIDs
    {
        /// <summary>Relations to the screens of the Svod layer.</summary>
        public static class Svod
        {
            /// <summary>The dictionary of report forms.</summary>
            public const string REPORT_GENERATOR = "REPORT_GENERATOR";

            /// <summary>The print options of a form.</summary>
            public const string PRINT_OPTIONS = "PRINT_OPTIONS";
        }
    }
}
