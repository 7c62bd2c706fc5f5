/*
 * An exception type that adds no members of its own and offers the usual constructor set,
 * including the protected serialization constructor, so it can be thrown and serialized like
 * Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Allabex.UpdateService.Configuration
{
  [Serializable]
  public class ConfigException : Exception
  {
    public ConfigException()
    {
    }

    public ConfigException(string message)
      : base(message)
    {
    }

    public ConfigException(string message, Exception inner)
      : base(message, inner)
    {
    }

    protected ConfigException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }
}
