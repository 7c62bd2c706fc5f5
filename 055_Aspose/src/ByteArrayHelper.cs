/// <summary>
/// Static helpers for byte arrays: strip leading zero bytes, left-pad with zeros to a fixed length,
/// and pass bytes through a KeyPairCipher.
/// </summary>
internal sealed class ByteArrayHelper {

	public ByteArrayHelper() {
	}

    public static byte[] TrimLeadingZeros(byte[] bytes) {
		int i;
		i = 0;
		// The loop stops before the last byte, so an all-zero array such as {0,0,0} trims to {0}
		// and never to an empty array.
		while (i < bytes.Length - 1 && bytes[i] == 0) {
			i++;
		}
		byte[] result;
		if (i > 0) {
			byte[] array;
			array = new byte[bytes.Length - i];
			System.Buffer.BlockCopy(bytes, i, array, 0, array.Length);
			result = array;
		}
		else {
			result = bytes;
		}
		return result;
	}

    public static byte[] PadLeft(byte[] bytes, int length) {
		byte[] array;
		array = new byte[length];
		// length must be at least bytes.Length, or the negative copy offset throws. For example,
		// {1,2} with length 4 gives {0,0,1,2}.
		System.Buffer.BlockCopy(bytes, 0, array, array.Length - bytes.Length, bytes.Length);
		return array;
	}
    public static byte[] ApplyKeyPair(KeyPairCipher cipher, byte[] bytes) {
		return cipher.Transform(bytes);
	}
}
