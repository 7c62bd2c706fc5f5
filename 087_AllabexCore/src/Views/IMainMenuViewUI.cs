using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Nodes;
using Allabex.Core.Plugins;

namespace Allabex.Core.Views
{
    /// <summary>
    /// The main menu of the main window of a desktop application.
    /// </summary>
    public interface IMainMenuViewUI
    {
        /// <summary>
        /// The toolbars component the menu is built in.
        /// </summary>
        object ToolbarsManager { get; }

        /// <summary>
        /// Builds the main menu from the menu tree; a click on an item runs its plug-in with the
        /// arguments <paramref name="valueGetter"/> gives.
        /// </summary>
        void DrawMenu(ITreeStruct<ILeaf> menu, ArgumentValueGetter valueGetter);
    }
}
