using System;
using System.Collections.Generic;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Meta.Views;

namespace Allabex.Meta.DomainControllers.Presenters.BPMS
{
    /// <summary>
    /// The presenter of the document list opened through the business processes (BPMS), its documents
    /// shown as a tree (<see cref="IDocumentListView"/>); the tasks of the list's macros get it to show
    /// their protocols on the list and to mark its documents.
    /// </summary>
    public class BPMSTreeDocListPresenter : Presenter
    {
        public BPMSTreeDocListPresenter() : base(null)
        {
        }

        /// <summary>The view the presenter shows, as <typeparamref name="TView"/> (null while it shows none).</summary>
        public TView GetView<TView>() where TView : class
        {
            return (TView)View;
        }

        /// <summary>
        /// Marks the documents <paramref name="links"/> of the object <paramref name="code"/> in <paramref name="view"/> as read.
        /// Where the marks of the read documents are kept is shown in no part, so it refuses.
        /// </summary>
        public void MarkDocumentAsRead(IDocumentListView view, string code, List<int> links)
        {
            throw new NotSupportedException("Where the marks of the read documents of a BPMS document list are kept is shown in no part.");
        }
    }
}
