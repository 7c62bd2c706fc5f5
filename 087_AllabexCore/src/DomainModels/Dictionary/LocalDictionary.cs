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

        /// <summary>
        /// File name pattern of the dictionary's files (offered first when one is imported).
        /// </summary>
        public virtual string FileName
        {
            get { return Code + ".*"; }
        }
    }
}
