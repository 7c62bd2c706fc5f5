namespace Allabex.Core.EOD.Models.DocumentTransformer.TransformTemplate.Elements
{
    /// <summary>
    /// The transform template element that clears the value of its target.
    /// </summary>
    public class X_Clear : TransformElement
    {
    }
}
