using Newtonsoft.Json;

namespace Allabex.Core.Identifiers
{
    /// <summary>
    /// Copies of identifiers that can be changed without changing the original.
    /// </summary>
    public static class OutcomeIdentifierCopyExtender
    {
        /// <summary>
        /// A deep copy made through JSON, of the identifier's own (possibly derived) type.
        /// </summary>
        public static T JsonCopy<T>(this T identifier) where T : class
        {
            if (identifier == null)
                return null;
            var json = JsonConvert.SerializeObject(identifier);
            return (T)JsonConvert.DeserializeObject(json, identifier.GetType());
        }
    }
}
