/*
 * Names thirteen tab drawing styles, with Default at zero. Values follow declaration order, so
 * reordering changes every stored number after the change.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    public enum MonoTabStyle
    {
        Default,
        PropertyPage,
        PropertyPageSelected,
        StateButtons,
        VisualStudio,
        Flat,
        Wizard,
        Excel,
        PropertyPageFlat,
        PropertyPage2003,
        VisualStudio2005,
        Office2007Ribbon,
        Office2010Ribbon
    }
}
