/*
 * Link status of formatted text: no link, has a link, or is a link.
 */
namespace Allabex.Core.MonoControls.Misc
{
    public enum MonoFormattedTextLinkStatus
    {
        NoLink,
        HasLink,
        IsLink
    }
}
