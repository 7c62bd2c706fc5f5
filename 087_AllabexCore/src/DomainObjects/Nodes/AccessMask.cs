using System;

namespace Allabex.Core.DomainObjects.Nodes
{
    /// <summary>
    /// Access flags of a navigation item (node, menu item, toolbar button) for the user.
    /// </summary>
    [Flags]
    public enum AccessMask
    {
        None = 0,
        /// <summary>No flags (the name older views give None).</summary>
        Empty = None,

        /// <summary>The item is shown (view).</summary>
        V = 0x1,
        /// <summary>The item may be opened (open).</summary>
        O = 0x2,
        /// <summary>New objects may be made (new).</summary>
        N = 0x4,
        /// <summary>The item may be modified.</summary>
        M = 0x8,
        /// <summary>The item may be executed.</summary>
        E = 0x10,
        /// <summary>The item may be saved.</summary>
        S = 0x20,

        /// <summary>The item is the first (main) of its popup group.</summary>
        CAN_FIRST = 0x100,
        /// <summary>The item changes data.</summary>
        CAN_MODIFY = 0x200,
        HIDDEN = 0x400,
        DISABLED = 0x800,
        /// <summary>Available only offline.</summary>
        OFFLINE = 0x1000,
        /// <summary>Available only online (needs the cache).</summary>
        ONLINE = 0x2000,
        ViewAccessDeny = 0x4000,
        /// <summary>The item is not shown (its view is denied).</summary>
        View = ViewAccessDeny,
        Execute = E,
        OperationControl = 0x8000,
        /// <summary>The item may not be executed.</summary>
        ExecuteAccessDeny = 0x10000,
        /// <summary>The item is not shown in the standard mode of the application.</summary>
        ViewStandardModeDeny = 0x20000,
        /// <summary>The item does not work in the standard mode of the application.</summary>
        StandardModeDeny = 0x40000,
        /// <summary>The node (or menu item) is denied to the user: shown disabled.</summary>
        DenyNode = 0x80000
    }
}
