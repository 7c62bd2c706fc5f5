/*
 * Exposes an editor instance, typed only as object.
 */
namespace Allabex.Core.MonoControls
{
    public interface IMonoProvidesEmbeddableEditor
    {
        object Editor { get; }
    }
}
