/*
 * Contract for creating a Delegate from a given delegate and a SyncContext.
 */
using System;

namespace Allabex.Core.MonoControls.MonoDevelop
{
    public interface IDelegateFactory
    {
        Delegate Create (Delegate del, SyncContext ctx);
    }
}
