/*
 * Lists the named stages of generating, verifying and saving an update description.
 */
namespace Allabex.UpdateDescriptionGenerator
{
    public enum ViewStates
    {
        Initialized,
        BeforeGenerate,
        Generate,
        Generated,
        BeforeVerify,
        Verify,
        Verified,
        Saved
    }
}
