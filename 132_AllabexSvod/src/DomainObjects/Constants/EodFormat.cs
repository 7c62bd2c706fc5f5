namespace Allabex.Svod.DomainObjects.Constants
{
    /// <summary>
    /// The kind of an exchange format of a form (TYPE_FORMAT of the form's formats).
    /// </summary>
    public enum EodFormat : byte
    {
        None = 0,
        /// <summary>The asynchronous format of the Ministry of Finance.</summary>
        MinfinAsync
    }
}
