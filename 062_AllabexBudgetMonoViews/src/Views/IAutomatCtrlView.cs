using System;
using Allabex.Core.Views.Events;
using Allabex.Meta.Views;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// The control settings of an automat: the tree of its groupings and the tree of its protocol's
    /// columns (OutcomeInfo an AutomatCtrlInfo), each with check boxes; columns are renamed, added from
    /// the account state menu and saved.
    /// </summary>
    public interface IAutomatCtrlView : IDocumentTreeView
    {
        event ViewEventHandler<IAutomatCtrlView, AutomatAfterCheckEventArgs> AfterCheck1;

        event ViewEventHandler<IAutomatCtrlView, AutomatAfterCheckEventArgs> AfterCheck2;

        event ViewEventHandler<IAutomatCtrlView, EventArgs> SaveCall;

        event ViewEventHandler<IAutomatCtrlView, EventArgs> TabChanged;

        event ViewEventHandler<IAutomatCtrlView, AutomatNodeTextChangedEventArgs> NodeTextChanged;

        event ViewEventHandler<IAutomatCtrlView, AutomatCtrlNodeAddedEventArgs> NodeAdded;
    }
}
