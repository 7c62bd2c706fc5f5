namespace Allabex.Core.Utils
{
    /// <summary>
    /// How <see cref="PathHelper.Combine(PartCombineStrategy, string[])"/> joins the parts of a path.
    /// </summary>
    public enum PartCombineStrategy
    {
        /// <summary>The parts are joined as <see cref="System.IO.Path.Combine(string[])"/> joins them.</summary>
        Auto = 0,

        /// <summary>Separators at the joints are trimmed first, so a later part never stands for a root of its own.</summary>
        BackTrim,

        /// <summary>The last part is a file name: each character a file name may not hold is replaced by '_'.</summary>
        ForFile
    }
}
