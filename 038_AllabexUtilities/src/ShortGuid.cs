namespace Allabex.Utilities;

using System;
using System.Text;

/// <summary>
/// A Guid with short text forms: z-base-32 (26 characters from lower-case letters and digits,
/// usable as an identifier).
/// </summary>
public readonly struct ShortGuid
{
    private const string Z_BASE32 = "ybndrfg8ejkmcpqxot1uwisza345h769";

    public ShortGuid(Guid guid)
    {
        Guid = guid;
    }

    public Guid Guid { get; }

    public static ShortGuid NewGuid()
    {
        return new ShortGuid(Guid.NewGuid());
    }

    /// <summary>
    /// The 16 bytes of the Guid in z-base-32, five bits per character.
    /// </summary>
    public static string EncodeZBase32(Guid guid)
    {
        var bytes = guid.ToByteArray();
        var sb = new StringBuilder(26);
        int buffer = 0, bits = 0;
        foreach (var b in bytes)
        {
            buffer = (buffer << 8) | b;
            bits += 8;
            while (bits >= 5)
            {
                sb.Append(Z_BASE32[(buffer >> (bits - 5)) & 31]);
                bits -= 5;
            }
        }
        if (bits > 0)
            sb.Append(Z_BASE32[(buffer << (5 - bits)) & 31]);
        return sb.ToString();
    }

    public static implicit operator Guid(ShortGuid shortGuid) => shortGuid.Guid;

    public static implicit operator ShortGuid(Guid guid) => new ShortGuid(guid);

    public override string ToString() => EncodeZBase32(Guid);
}
