/*
 * Event data holding a change type and a message, with ToString returning the message.
 */
using System;

namespace Allabex.UpdateService.Configuration
{
  [Serializable]
  public class ServiceSettingsChangedEventArgs : EventArgs
  {
    public ServiceSettingsChangedEventArgs()
    { }

    /// <summary>
    /// Null or empty text is rejected here; the parameterless constructor leaves Message null, so
    /// ToString then returns null.
    /// </summary>
    public ServiceSettingsChangedEventArgs(string message)
    {
      if (String.IsNullOrEmpty(message))
        throw new ArgumentException("message");

      this.Message = message;
    }

    public ServiceSettingsChangeType ChangeType { get; set; }
    public string Message { get; set; }

    public override string ToString()
    {
      return this.Message;
    }
  }
}
