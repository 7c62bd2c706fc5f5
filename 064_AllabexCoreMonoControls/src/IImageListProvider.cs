/*
 * Exposes a MonoImageList, and editors show it only when advanced members are shown.
 */
using System.ComponentModel;

namespace Allabex.Core.MonoControls
{
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public interface IImageListProvider
    {
        MonoImageList ImageList { get; }
    }
}
