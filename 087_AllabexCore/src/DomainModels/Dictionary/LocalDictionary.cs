namespace Allabex.Core.DomainModels.Dictionary
{
    /// <summary>
    /// A dictionary the application keeps locally (not in the database), known by its code.
    /// </summary>
    public abstract class LocalDictionary
    {
        /// <summary>
        /// Code the dictionary is known by.
        /// </summary>
        public abstract string Code { get; }
    }
}
