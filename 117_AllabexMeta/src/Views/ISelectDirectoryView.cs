using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Meta.Views
{
    /// <summary>
    /// Asks the user for a folder (with a file-name template in it).
    /// </summary>
    public interface ISelectDirectoryView : IBaseView
    {
        string Title { set; }

        string Description { set; }

        /// <summary>The chosen folder.</summary>
        string Dir { get; set; }

        /// <summary>Lets the user type or pick the folder.</summary>
        void InputDir();
    }
}
