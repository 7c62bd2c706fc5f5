namespace Allabex.Core.EOD.Models.DocumentTransformer.TransformTemplate
{
    /// <summary>
    /// An element of a document transform template; the classes of the elements are registered
    /// with <see cref="TransformElementRegistrator"/> by their names.
    /// </summary>
    public abstract class TransformElement
    {
    }
}
