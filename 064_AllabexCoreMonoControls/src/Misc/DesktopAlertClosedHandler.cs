/*
 * Signature for handlers notified that a desktop alert closed, with DesktopAlertClosedEventArgs.
 */
using System;

namespace Allabex.Core.MonoControls.Misc
{
    public delegate void DesktopAlertClosedHandler(Object sender, DesktopAlertClosedEventArgs e);
}
