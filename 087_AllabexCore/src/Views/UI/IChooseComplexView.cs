using Allabex.Core.DomainModels;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.Views.UI
{
    /// <summary>
    /// Choice of the modules (items) of a product complex to work with at login.
    /// </summary>
    public interface IChooseComplexView : IView
    {
        /// <summary>The login view the choice is made over.</summary>
        ILoginView LoginView { get; set; }

        string ComplexName { get; }

        /// <summary>The chosen items, one bit per item id.</summary>
        long ComplexMask { get; }

        /// <summary>The choice is to be kept for the next logins.</summary>
        bool ComplexRememberSelection { get; }

        /// <summary>Asks the user; false when the user cancels.</summary>
        bool Draw(ComplexSelection complexSelection);
    }
}
