/*
 * Rule for an empty value: Default, which is zero, null, null or empty string, or null or minimum
 * value.
 */
namespace Allabex.Core.MonoControls.Misc
{
    public enum MonoEmptyValueCriteria
    {
        Default,
        Null,
        NullOrEmptyString,
        NullOrMinValue
    }
}
