using System;
using Allabex.Core.Views.Events;
using Allabex.Meta.Views;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// An automat shown as a tree with check boxes: a node's check is reported, the automat saved on
    /// request.
    /// </summary>
    public interface IAutomatTreeView : IDocumentTreeView
    {
        event ViewEventHandler<IAutomatTreeView, AutomatAfterCheckEventArgs> AfterCheck;

        event ViewEventHandler<IAutomatTreeView, EventArgs> SaveCall;
    }
}
