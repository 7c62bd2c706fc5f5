using System;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Meta.DomainObjects;

namespace Allabex.Meta.Views.Events
{
    /// <summary>
    /// A click on a tool of a control's own toolbar: the tool's navigation item and the control's schema.
    /// </summary>
    public class ControlToolbarEventArgs : EventArgs
    {
        public ControlToolbarEventArgs(object tool, INavigationItem navigationItem, ControlSchema2 controlSchema)
        {
            Tool = tool;
            NavigationItem = navigationItem;
            ControlSchema = controlSchema;
        }

        public object Tool { get; private set; }

        public INavigationItem NavigationItem { get; private set; }

        public ControlSchema2 ControlSchema { get; private set; }
    }
}
