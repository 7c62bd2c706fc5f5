/*
 * Hooks that run before and after a parent element's child elements are created.
 */
namespace Allabex.Core.MonoControls
{
    public interface IMonoUIElementCreationFilter
    {
        bool BeforeCreateChildElements(MonoUIElement parent);
        void AfterCreateChildElements(MonoUIElement parent);
    }
}
