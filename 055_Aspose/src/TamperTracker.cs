/*
 * Tracks counters and two streams around ProtectedBuffer objects. The constructor captures the
 * input bytes and a primary buffer, SwapBuffer installs a secondary buffer, and Verify compares
 * the tail of the captured input against that buffer's values. Verify therefore needs SwapBuffer
 * called first and the secondary buffer's values filled, for example by WriteAndCheck, with at
 * least as many entries as the input.
 */
using System.IO;
using System.Text;

[PortingNote("This is antihacking code, not yet ported to Java. Maybe in the future.")]
internal sealed class TamperTracker {
	private byte remaining;

	private byte[] maskedBytes;

	private int score;

	private ProtectedBuffer primaryBuffer;

	private ProtectedBuffer secondaryBuffer;

	private MemoryStream inputStream = new MemoryStream();

	private byte outcome = 255;

	private MemoryStream outputStream = new MemoryStream();
	internal TamperTracker(ProtectedBuffer buffer, byte[] bytes, bool first, bool second) {
		// When the flags differ, the first two bytes set remaining and outcome, so bytes then
		// needs at least two entries.
		if (first != second) {
			this.remaining = bytes[0];
			this.outcome = bytes[1];
		}
		this.inputStream.Write(bytes, 0, bytes.Length);
		if (this.MaskBytes(bytes)) {
			this.score = 10;
		}
		if (!buffer.IsFlipped()) {
			buffer.ComputeOffset(0);
		}
		this.primaryBuffer = buffer;
	}

	internal bool MaskBytes(byte[] bytes) {
		this.maskedBytes = new byte[bytes.Length];
		for (int i = 0; i < bytes.Length; i++) {
			// Keeps only the top bit and then sets bit 1, so each masked byte is 2 or 130; for
			// example, 0xC5 becomes 130. An empty array throws at the index read below.
			this.maskedBytes[i] = (byte)((int)bytes[i] & 128);
			this.maskedBytes[i] |= 2;
		}
		return ((byte)((int)this.maskedBytes[0] & 8) == 8);
	}
	internal bool AppendText(byte[] bytes, string text) {
		// The array passed in is replaced by the UTF-16 encoding of text, two bytes per character.
		bytes = Encoding.Unicode.GetBytes(text);
		this.outputStream.Write(bytes, 0, bytes.Length);
		this.UpdateCounters();
		// Returns true while the total output is under 16 bytes: after 7 characters (14 bytes) it
		// is true, and after 8 it is false.
		return this.outputStream.Length < 16L;
	}
	internal ProtectedBuffer SwapBuffer(int[] values, ProtectedBuffer buffer) {
		this.secondaryBuffer = buffer;
		return this.primaryBuffer;
	}
	internal void Verify(bool reset) {
		if (reset) {
			this.remaining = 0;
		}
		if (this.inputStream.Length > 0L) {
			// Checks a little over half the captured bytes, starting from the end: 6 bytes give 4
			// iterations, indices 5 down to 2.
			int num = (int)this.inputStream.Length / 2 + 1;
			byte[] array = this.inputStream.ToArray();
			if (RuntimeGuard.smethod_4() == 255) {
				RuntimeGuard.smethod_5(128);
			}
			int num2 = array.Length - 1;
			for (int i = 0; i < num; i++) {
				if (array[num2] == 255) {
					this.score++;
				}
				// A mismatch with the secondary buffer's value at the same index calls
				// RuntimeGuard.smethod_3.
				if (array[num2] != (byte)this.secondaryBuffer.GetValues()[num2]) {
					RuntimeGuard.smethod_3(128);
				}
				num2--;
			}
		}
	}
	internal void Inspect(string text, bool flag) {
		ProbeReader reader = new ProbeReader(this);
		int[] array = reader.method_0(5u, 5u);
		if (array.Length >= 10) {
			// The tenth value is truncated to a byte, and shorter results leave outcome unchanged.
			this.outcome = (byte)array[9];
		}
	}
	private void UpdateCounters() {
		if (this.score != 10) {
			this.score += 5;
		}
		// Byte arithmetic here wraps from 0 to 255 in an unchecked context.
		this.remaining -= 1;
	}
	internal MemoryStream GetInputStream() {
		return this.inputStream;
	}
	internal byte GetRemaining() {
		return this.remaining;
	}
	internal byte GetOutcome() {
		return this.outcome;
	}
	internal MemoryStream GetOutputStream() {
		return this.outputStream;
	}
	internal ProtectedBuffer GetPrimaryBuffer() {
		return this.primaryBuffer;
	}
	internal ProtectedBuffer GetSecondaryBuffer() {
		return this.secondaryBuffer;
	}
}
