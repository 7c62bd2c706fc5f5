namespace Allabex.Svod.Utils.Constants
{
    /// <summary>
    /// The kind of an attribute record (TYPE_ATTRIBUTE of the attributes' dictionary): a plain value
    /// (0), a link to a universal dictionary (1), a parameter (2); the values of <see cref="SvodAttributeType"/>.
    /// </summary>
    public enum SvodAttributeRecordType : byte
    {
        Simple = SvodAttributeType.Simple,
        Link = SvodAttributeType.Dictionary,
        Parameter = SvodAttributeType.Parameter
    }
}
