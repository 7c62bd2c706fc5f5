using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Multithreading;
using Allabex.Core.Nodes;
using Allabex.Core.ServiceHelper;
using Allabex.Core.Views;

namespace Allabex.Core.DomainControllers.UI
{
    /// <summary>
    /// Controller of the main menu: reads the menu tree with its command and draws it in the main
    /// menu view; the items run their plug-ins with the arguments of the navigator.
    /// </summary>
    public class MainMenuController
    {
        /// <summary>
        /// The command that reads the menu tree, set by <see cref="PrepareModel"/>.
        /// </summary>
        protected DomainCommand<ITreeStruct<ILeaf>> m_command;

        protected CommandArguments m_arguments;

        public NavigatorController NavigatorController { get; set; }

        /// <summary>
        /// The main menu of the main window.
        /// </summary>
        public IMainMenuViewUI ViewUI { get; set; }

        /// <summary>
        /// The menu tree as last read.
        /// </summary>
        public ITreeStruct<ILeaf> Menu { get; private set; }

        /// <summary>
        /// Sets the arguments the menu is read with: the statement and the user's name; an
        /// application sets <see cref="m_command"/> after this.
        /// </summary>
        public virtual void PrepareModel(string sqlStatment, string userName)
        {
            m_arguments = CommandArgumentsBuilder.Create(sqlStatment, userName);
        }

        /// <summary>
        /// Reads the menu tree (in the background of the start-up).
        /// </summary>
        public bool LoadMenu(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            Menu = DomainProxy<ITreeStruct<ILeaf>>.ExecuteCommand(m_command, m_arguments);
            result = Menu;
            return true;
        }

        /// <summary>
        /// Draws the menu read by <see cref="LoadMenu"/> in the main menu view.
        /// </summary>
        public void DrawMenu()
        {
            ViewUI.DrawMenu(Menu, GetArgumentValue);
        }

        /// <summary>
        /// The value of an argument of a menu plug-in: asked from the navigator.
        /// </summary>
        public virtual object GetArgumentValue(string argumentKey)
        {
            return NavigatorController == null ? null : NavigatorController.GetArgumentValue(argumentKey);
        }
    }
}
