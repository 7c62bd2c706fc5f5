/*
 * Defines the two modes a Generator is constructed with: generating or verifying.
 */
namespace Allabex.UpdateDescriptionGenerator
{
    public enum GeneratorMode
    {
        GENERATE,
        VERIFY
    }
}
