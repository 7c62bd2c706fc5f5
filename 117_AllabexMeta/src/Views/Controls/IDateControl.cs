namespace Allabex.Meta.Views.Controls
{
    /// <summary>
    /// A date field of a document form.
    /// </summary>
    public interface IDateControl
    {
    }
}
