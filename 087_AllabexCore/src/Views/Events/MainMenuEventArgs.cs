using System;
using Allabex.Core.DomainObjects.Nodes;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// A tool of the main menu or toolbars was clicked: the navigation item behind it, the tool's
    /// code, the number of the child window it stands for and whether it imports data.
    /// </summary>
    public class MainMenuEventArgs : EventArgs
    {
        public MainMenuEventArgs(string toolCode, INavigationItem navigationItem, int childNumber, bool importDataAction)
        {
            ToolCode = toolCode;
            NavigationItem = navigationItem;
            ChildNumber = childNumber;
            ImportDataAction = importDataAction;
        }

        public string ToolCode { get; private set; }

        public INavigationItem NavigationItem { get; private set; }

        public int ChildNumber { get; private set; }

        public bool ImportDataAction { get; private set; }
    }
}
