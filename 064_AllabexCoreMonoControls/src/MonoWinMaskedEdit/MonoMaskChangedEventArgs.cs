/*
 * Carries an input mask, fixed at construction, to handlers of a mask-change event.
 */
using System;

namespace Allabex.Core.MonoControls.MonoWinMaskedEdit
{
  public class MonoMaskChangedEventArgs : EventArgs
  {
    public string InputMask { get; private set; }

    internal MonoMaskChangedEventArgs(string inputMask)
    {
      this.InputMask = inputMask;
    }
  }
}
