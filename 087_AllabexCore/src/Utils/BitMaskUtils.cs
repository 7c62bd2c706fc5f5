using System;

namespace Allabex.Core.Utils
{
    /// <summary>
    /// Bits of a mask of states (a controller's rights on a view).
    /// </summary>
    public static class BitMaskUtils
    {
        /// <summary>All the bits of <paramref name="bit"/> are set in <paramref name="bitMask"/>.</summary>
        public static bool CheckBitMask(int bitMask, Enum bit)
        {
            int value = Convert.ToInt32(bit);
            return (bitMask & value) == value;
        }
    }
}
