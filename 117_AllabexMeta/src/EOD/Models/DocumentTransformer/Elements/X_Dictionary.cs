using Allabex.Core.EOD.Models.DocumentTransformer.TransformTemplate;

namespace Allabex.Meta.EOD.Models.DocumentTransformer.Elements
{
    /// <summary>
    /// The transform template element that takes its value from a dictionary.
    /// </summary>
    public class X_Dictionary : TransformElement
    {
    }
}
