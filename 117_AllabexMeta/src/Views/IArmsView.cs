using System.Collections.Generic;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Tree;
using Allabex.Core.Views.Events;
using Allabex.Meta.Views.Events;

namespace Allabex.Meta.Views
{
    /// <summary>
    /// The tree of ARMs (workplace profiles): ARMs are created, renamed, deleted and exported, or, for
    /// users (OutcomeIdentifier an ArmsIdentifier in user mode), one ARM is set for them.
    /// </summary>
    public interface IArmsView : IDocumentTreeView
    {
        event ViewEventHandler<IArmsView, ArmsEventArgs> ArmCreate;

        event ViewEventHandler<IArmsView, RenameArmEventArgs> ArmRename;

        event ViewEventHandler<IArmsView, ArmsEventArgs> ArmDelete;

        event ViewEventHandler<IArmsView, ExportArmsEventArgs> ArmExport;

        event ViewEventHandler<IArmsView, ArmsEventArgs> UserArmSet;

        event ViewEventHandler<IArmsView, ArmsEventArgs> ChangingSave;

        /// <summary>The ARMs of the links were deleted: their nodes go.</summary>
        void Delete(List<int> links);

        /// <summary>An ARM was created: its node is added.</summary>
        void AddArm(INode<INavigationItem> newNodeItem);
    }
}
