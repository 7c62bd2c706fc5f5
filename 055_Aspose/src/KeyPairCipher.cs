/// <summary>
/// Holds two BigNumber keys built from byte arrays and transforms input bytes by combining a
/// BigNumber of the input with both keys.
/// </summary>
internal sealed class KeyPairCipher {
	internal BigNumber firstKey;
	internal BigNumber secondKey;
	public KeyPairCipher(byte[] first, byte[] second) {
		this.firstKey = new BigNumber(first);
		this.secondKey = new BigNumber(second);
	}
	public byte[] Transform(byte[] input) {
		byte[] result;
		// Null or empty input returns an empty array without building any BigNumber.
		if (input != null && input.Length >= 1) {
			BigNumber source;
			source = new BigNumber(input);
			BigNumber transformed;
			// The second key is passed first and the first key second. method_12 is then called on
			// both temporary numbers once the result bytes have been taken.
			transformed = source.method_15(this.secondKey, this.firstKey);
			byte[] array;
			array = transformed.method_7();
			source.method_12();
			transformed.method_12();
			result = array;
		}
		else {
			result = new byte[0];
		}
		return result;
	}
	public BigNumber GetFirstKey() {
		return this.firstKey;
	}
	public BigNumber GetSecondKey() {
		return this.secondKey;
	}
}
