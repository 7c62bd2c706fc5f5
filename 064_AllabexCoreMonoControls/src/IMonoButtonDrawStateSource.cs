/*
 * Supplies a button's drawing state, its check state and its element state.
 */
namespace Allabex.Core.MonoControls
{
    public interface IMonoButtonDrawStateSource
    {
        MonoButtonState ButtonDrawState { get; }
        CheckState CheckState { get; }
        MonoUIElementButtonState ElementButtonState { get; }
    }
}
