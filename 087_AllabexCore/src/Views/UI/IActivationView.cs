using Allabex.Core.DomainObjects;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.Views.UI
{
    /// <summary>
    /// The licence activation of a product complex: the user generates an activation request,
    /// enters the key the vendor sends back, opens the vendor's portal, edits the broker data.
    /// </summary>
    public interface IActivationView : IBaseView
    {
        event ViewEventHandler<IActivationView, ActivationSetKeyEventArgs> ComplexActivate;

        event ViewEventHandler<IActivationView, ActivationRequestGenerateEventArgs> RequestGenerate;

        event ViewEventHandler<IActivationView, ActivationRequestGenerateEventArgs> PropsSave;

        event ViewEventHandler<IActivationView, ActivationPortalOpenEventArgs> PortalOpen;

        event ViewEventHandler<IActivationView, BrokerEditEventArgs> BrokerEdit;

        /// <summary>
        /// Shows the generated request and sends it to <paramref name="mailto"/>.
        /// </summary>
        void OnRequestGenerated(string request, string mailto);

        void OpenBrokerEdit(ProjectClass projectClass);
    }
}
