namespace Allabex.Svod.Utils.Constants
{
    /// <summary>
    /// The type of the data of an attribute (TYPE_DATA of the attributes' dictionary): a whole number
    /// (0), a record of a universal dictionary (1), a string (any other). The screens of other
    /// versions name the number Numeric or Numerical and the string Sting.
    /// </summary>
    public enum SvodAttributeValueType : byte
    {
        Number = 0,
        Link = 1,
        String = 2,
        Numeric = Number,
        Numerical = Number,
        Sting = String
    }
}
