/*
 * Lists preset property names for each preset type and names the type that presets target.
 */
namespace Allabex.Core.MonoControls
{
    public interface IMonoSupportPresets
    {
        string[] GetPresetProperties(MonoPresetType PresetType);
        string GetPresetTargetTypeName();
    }
}
