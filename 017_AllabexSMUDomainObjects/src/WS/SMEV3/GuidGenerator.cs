using System;
using System.Security.Cryptography;

namespace Allabex.SMU.DomainObjects.WS.SMEV3
{
    /// <summary>
    /// Makes UUIDs of version 1 (time based), as SMEV 3 requires for message identifiers: the time in
    /// 100-ns intervals since 1582-10-15, a clock sequence and a node number (random here, with the
    /// multicast bit set as RFC 4122 asks for a node that is not a network card address).
    /// </summary>
    public static class GuidGenerator
    {
        private const int TIME_BASED_VERSION = 1;
        private static readonly DateTimeOffset GregorianCalendarStart = new DateTimeOffset(1582, 10, 15, 0, 0, 0, TimeSpan.Zero);
        private static readonly object s_lock = new object();
        private static readonly RandomNumberGenerator s_random = RandomNumberGenerator.Create();
        private static readonly byte[] s_node = CreateNode();
        private static long s_lastTicks;
        private static int s_clockSequence = CreateClockSequence();

        public static Guid GenerateTimeBasedGuid()
        {
            long ticks;
            int clockSequence;
            lock (s_lock)
            {
                ticks = (DateTimeOffset.UtcNow - GregorianCalendarStart).Ticks;
                // Two identifiers in the same interval (or a clock set back) get a new clock sequence.
                if (ticks <= s_lastTicks)
                    s_clockSequence = (s_clockSequence + 1) & 0x3FFF;
                s_lastTicks = ticks;
                clockSequence = s_clockSequence;
            }

            var timeLow = (uint)(ticks & 0xFFFFFFFF);
            var timeMid = (ushort)((ticks >> 32) & 0xFFFF);
            var timeHiAndVersion = (ushort)(((ticks >> 48) & 0x0FFF) | (TIME_BASED_VERSION << 12));
            var clockSeqHiAndReserved = (byte)(((clockSequence >> 8) & 0x3F) | 0x80);
            var clockSeqLow = (byte)(clockSequence & 0xFF);

            return new Guid(timeLow, timeMid, timeHiAndVersion, clockSeqHiAndReserved, clockSeqLow,
                s_node[0], s_node[1], s_node[2], s_node[3], s_node[4], s_node[5]);
        }

        private static byte[] CreateNode()
        {
            var node = new byte[6];
            s_random.GetBytes(node);
            node[0] |= 0x01;
            return node;
        }

        private static int CreateClockSequence()
        {
            var bytes = new byte[2];
            s_random.GetBytes(bytes);
            return ((bytes[0] << 8) | bytes[1]) & 0x3FFF;
        }
    }
}
