using Allabex.Budget.Views.Events;
using Allabex.Core.DomainObjects;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// Preparing the database for a new financial year: the year and the documents to carry over are
    /// chosen, and the protocol of the run is shown.
    /// </summary>
    public interface INewFinancialYearView : IBaseView
    {
        /// <summary>The user confirmed the ticked actions.</summary>
        event ViewEventHandler<INewFinancialYearView, NewFinancialYearEventArgs> Execute;

        /// <summary>Shows the protocol of the run.</summary>
        void ShowProtocol(HtmlResult htmlResult);
    }
}
