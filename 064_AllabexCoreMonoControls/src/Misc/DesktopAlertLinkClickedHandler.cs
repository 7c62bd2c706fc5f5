/*
 * Signature for handlers of a clicked desktop alert link, with their own args.
 */
using System;

namespace Allabex.Core.MonoControls.Misc
{
    public delegate void DesktopAlertLinkClickedHandler(Object sender, DesktopAlertLinkClickedEventArgs e);
}
