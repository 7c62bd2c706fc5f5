/*
 * Wraps a byte array with a flipped flag and an int copy of the bytes last written, and offers
 * small operations that patch header bytes or toggle the flag.
 */
using System.IO;

[PortingNote("This is antihacking code, not yet ported to Java. Maybe in the future.")]
internal sealed class ProtectedBuffer {
	private bool flipped;
	private byte[] data;

	private int[] values;
	internal ProtectedBuffer(byte[] bytes) {
		for (int i = 0; i < bytes.Length; i++) {
			// Any byte from 129 to 191 sets flipped. The array is kept by reference, so
			// PatchHeader changes the caller's array.
			if (bytes[i] > 128 && bytes[i] < 192) {
				this.flipped = true;
				break;
			}
		}
		this.data = bytes;
	}

	internal void PatchHeader(int marker, int seed, bool useLow) {
		if (this.data.Length < 16) {
			return;
		}
		if ((int)this.data[3] == marker) {
			// Byte 15 gets seed squared plus 10, truncated to a byte: for example, seed 3 gives
			// 19.
			this.data[15] = (byte)this.ComputeOffset(seed);
		}
		for (int i = 0; i < 10; i++) {
			// This runs whether or not the marker matched, overwriting bytes 0 through 9.
			this.data[i] = useLow ? (byte)3 : (byte)54;
		}
	}
	internal int ComputeOffset(int value) {
		return value * value + 10;
	}
	internal bool WriteAndCheck(MemoryStream stream, byte[] bytes, int size) {
		if (size > 100) {
			this.flipped = !this.flipped;
		}
		if (stream != null && stream.CanWrite) {
			stream.Write(bytes, 0, bytes.Length);
		}
		this.values = new int[bytes.Length];
		for (int i = 0; i < bytes.Length; i++) {
			this.values[i] = (int)bytes[i];
		}
		if (RuntimeGuard.smethod_4() == 48) {
			RuntimeGuard.smethod_5(255);
		}
		// Returns true only for input of exactly 65535 bytes.
		return (long)bytes.Length == 65535L;
	}
	internal bool IsFlipped() {
		return this.flipped;
	}
	internal void SetFlipped(bool value) {
		this.flipped = value;
	}

	internal byte[] GetData() {
		return this.data;
	}
	internal int[] GetValues() {
		return this.values;
	}
	internal void SetValues(int[] values) {
		this.values = values;
	}
}
