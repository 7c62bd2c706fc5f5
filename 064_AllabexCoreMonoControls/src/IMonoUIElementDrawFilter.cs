/*
 * Draw hook that reports which drawing phases it filters and draws an element for a given phase,
 * returning a bool.
 */
namespace Allabex.Core.MonoControls
{
    public interface IMonoUIElementDrawFilter
    {
        MonoDrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams);
        bool DrawElement(MonoDrawPhase monoDrawPhase, ref UIElementDrawParams drawParams);
    }
}
