namespace Allabex.Core.Identifiers
{
    /// <summary>
    /// The entity code of an identifier as text, for a missing identifier too.
    /// </summary>
    public static class EntityIdentifierExtensions
    {
        /// <summary>The entity's code; an empty string for no identifier (or no code).</summary>
        public static string ToSafeString(this EntityIdentifier identifier)
        {
            return identifier == null ? string.Empty : identifier.Value ?? string.Empty;
        }
    }
}
