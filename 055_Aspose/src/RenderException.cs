using System;

/// <summary>
/// Exception that carries only a message.
/// </summary>
internal sealed class RenderException : System.Exception
{
	/// <summary>
	/// Default constructor that accepts message.
	/// </summary>
	public RenderException(String message)
		: base(message)
	{
	}
}
