using System;
using System.Runtime.Serialization;
using Allabex.Core.Serialization.Json;

namespace Allabex.SMEV.Utils.Exceptions;

/// <summary>
/// Исключение при проверке подписи.
/// </summary>
[Serializable]
[JsonSerializable]
public class SignatureCheckException : Exception
{
    /// <inheritdoc />
    public SignatureCheckException() : base("Электронная подпись не прошла проверку.") { }

    /// <inheritdoc />
    public SignatureCheckException(string message) : base(message) { }

    /// <inheritdoc />
    public SignatureCheckException(string message, Exception innerException) : base(message, innerException) { }

    /// <inheritdoc />
    protected SignatureCheckException(SerializationInfo info, StreamingContext context) :
        base(info, context) { }
}
