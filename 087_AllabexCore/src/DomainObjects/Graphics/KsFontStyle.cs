using System;

namespace Allabex.Core.DomainObjects.Graphics
{
    /// <summary>
    /// The style of a node's text in a tree.
    /// </summary>
    [Flags]
    public enum KsFontStyle
    {
        Regular = 0,
        Bold = 1,
        Italic = 2,
        Underline = 4
    }
}
