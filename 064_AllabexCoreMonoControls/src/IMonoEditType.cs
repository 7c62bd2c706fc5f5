/*
 * Exposes a single System.Type that describes what is edited.
 */
using System;

namespace Allabex.Core.MonoControls
{
    public interface IMonoEditType
    {
        Type EditType { get; }
    }
}
