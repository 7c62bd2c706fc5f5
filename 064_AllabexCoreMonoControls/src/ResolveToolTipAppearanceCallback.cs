/*
 * Callback that resolves tooltip appearance for a control. Both ref parameters let it change the
 * caller's appearance data and requested-property flags in place.
 */
namespace Allabex.Core.MonoControls
{
    internal delegate void ResolveToolTipAppearanceCallback( 
    ref MonoAppearanceData appearanceData, 
    ref MonoAppearancePropFlags requestedProperties,
 
    MonoControl control);
}
