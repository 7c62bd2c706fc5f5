namespace Allabex.Security.Signing;

/// <summary>
/// A signing service: hashes and signs data handed to it as Base64 text (bytes of the text), and
/// gives its results the same way.
/// </summary>
public interface ICryptoService
{
    byte[] SignData(byte[] data);

    byte[] ComputeHash(byte[] data);
}
