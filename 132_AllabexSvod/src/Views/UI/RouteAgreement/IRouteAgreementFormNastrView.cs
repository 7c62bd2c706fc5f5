using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.RouteAgreement
{
    /// <summary>
    /// View of the route agreement form nastr screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IRouteAgreementFormNastrView : IView
    {
    }
}
