/*
 * Signature for handlers called after a check state changed, with plain EventArgs.
 */
using System;

namespace Allabex.Core.MonoControls.MonoGtkEditors
{
    public delegate void AfterCheckStateChangedHandler (object sender, EventArgs e);
}
