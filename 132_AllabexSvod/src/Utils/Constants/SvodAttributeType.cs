namespace Allabex.Svod.Utils.Constants
{
    /// <summary>
    /// The kind of an attribute of a report's task (TYPE_ATTRIBUTE of the attributes' dictionary):
    /// a plain value given by hand (0), a value from a universal dictionary, a parameter. The
    /// older screens name the plain kind Manual and the dictionary kind TYPE_DICTION.
    /// </summary>
    public enum SvodAttributeType : byte
    {
        Simple = 0,
        Dictionary = 1,
        Parameter = 2,
        Manual = Simple,
        TYPE_DICTION = Dictionary
    }
}
