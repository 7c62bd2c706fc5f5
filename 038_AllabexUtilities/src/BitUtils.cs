/*
 * Helpers for testing single bits and packing a BitArray into bytes.
 */
using System.Collections;

namespace Allabex.Utilities;

public static class BitUtils {
    public static bool IsBitOn<T>(T mask, int bit) where T : struct =>
        (Convert.ToUInt64(mask) & (1UL << bit)) != 0;

    public static byte[] BitArrayToByteArray(this BitArray bits) {
        // Rounds up to whole bytes: 9 bits give 8/8+1 = 2 bytes.
        byte[] ret = new byte[(bits.Length - 1) / 8 + 1];
        bits.CopyTo(ret, 0);
        return ret;
    }
}
