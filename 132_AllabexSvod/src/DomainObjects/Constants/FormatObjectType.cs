namespace Allabex.Svod.DomainObjects.Constants
{
    /// <summary>
    /// What an exchange format exchanges (TYPE_OBJECT of the form's formats).
    /// </summary>
    public enum FormatObjectType : byte
    {
        None = 0,
        /// <summary>The format exchanges nothing with an outside system (the internal format).</summary>
        NoExchange
    }
}
