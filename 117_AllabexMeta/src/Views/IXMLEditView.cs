namespace Allabex.Meta.Views
{
    /// <summary>
    /// Editor of the XML call of a stored procedure (its name and parameters).
    /// </summary>
    public interface IXMLEditView
    {
        /// <summary>The procedure call as XML.</summary>
        string XMLText { get; }
    }
}
