/*
 * A SoftException carrying a message and a recommendation, plus a settable Reload flag that is
 * false unless the constructor is given true.
 */
using Allabex.Core.Exceptions;

namespace Allabex.WebNext.Core.Models.Error
{
  public class SessionAlreadyExistsException : SoftException
  {
    public bool Reload { get; set; }
    public SessionAlreadyExistsException(string message, string recommendation, bool reload = false) 
      : base(message, recommendation)
    {
      Reload = reload;
    }
  }
}
