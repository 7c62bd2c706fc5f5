/*
 * Carries the detected object type, its sensed edit-as type and an input mask to handlers of a
 * data-type change.
 */
using System;

namespace Allabex.Core.MonoControls.MonoWinMaskedEdit
{
  public class MonoDataTypeChangedEventArgs : EventArgs
  {
    public MonoEditAsType AutoSensedEditAsType { get; private set; }

    public Type AutoSenseObjectType { get; private set; }

    /// <summary>
    /// Unlike the other properties, event receivers can overwrite this.
    /// </summary>
    public string InputMask { get; set; }

    internal MonoDataTypeChangedEventArgs(Type objectType, MonoEditAsType autoSensedType, string inputMask)
    {
      this.AutoSensedEditAsType = autoSensedType;
      this.AutoSenseObjectType = objectType;
      this.InputMask = inputMask;
    }
  }
}
