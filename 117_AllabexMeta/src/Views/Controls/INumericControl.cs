namespace Allabex.Meta.Views.Controls
{
    /// <summary>
    /// A numeric field of a document form.
    /// </summary>
    public interface INumericControl
    {
    }
}
