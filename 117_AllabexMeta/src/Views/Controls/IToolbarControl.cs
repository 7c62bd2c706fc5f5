using System;
using Allabex.Meta.Views.Events;

namespace Allabex.Meta.Views.Controls
{
    /// <summary>
    /// A control of a document form with a toolbar of its own.
    /// </summary>
    public interface IToolbarControl
    {
        event EventHandler<ControlToolbarEventArgs> ToolClick;
    }
}
