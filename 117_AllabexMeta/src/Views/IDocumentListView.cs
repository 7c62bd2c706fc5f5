namespace Allabex.Meta.Views
{
    /// <summary>
    /// A view of a list of documents.
    /// </summary>
    public interface IDocumentListView : IDocumentView
    {
        /// <summary>The user opens the document of the active row (its outcome's ActiveLink).</summary>
        event Allabex.Core.Views.Events.ViewEventHandler<IDocumentListView, Allabex.Core.Views.Events.ViewEventArgs> DocumentOpen;

        /// <summary>Switches the list between its flat and its tree (hierarchy) display.</summary>
        void SwitchMode();

        /// <summary>Shows the protocol <paramref name="htmlResult"/> under <paramref name="caption"/> beside the list (the user may go on past it when <paramref name="allowIgnoring"/>).</summary>
        Allabex.Core.Views.IHtmlProtocol ShowProtocol(string caption, Allabex.Core.DomainObjects.HtmlResult htmlResult, bool allowIgnoring = false);
    }
}
