using Allabex.Core.DomainControllers.Abstract.SimplePresenters;

namespace Allabex.Meta.DomainControllers.Presenters
{
    /// <summary>
    /// The presenter of a document view; the document tasks get it with the view's outcome.
    /// </summary>
    public class DocumentPresenter : SimplePresenter
    {
    }
}
