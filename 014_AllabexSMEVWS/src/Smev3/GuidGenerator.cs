using System;
using System.Security.Cryptography;

namespace Allabex.SMEV.WS.Smev3
{
    /// <summary>
    /// Makes UUIDs of version 1 (<see cref="GuidVersion.TimeBased"/>), as SMEV 3 requires for message
    /// identifiers: the time in 100-ns intervals since 1582-10-15, a clock sequence and a node
    /// number (random here, with the multicast bit set as RFC 4122 asks for a node that is not a
    /// network card address).
    /// </summary>
    public static class GuidGenerator
    {
        private static readonly DateTimeOffset GregorianCalendarStart = new DateTimeOffset(1582, 10, 15, 0, 0, 0, TimeSpan.Zero);
        private static readonly object s_lock = new object();
        private static readonly byte[] s_node = CreateNode();
        private static long s_lastTicks;
        private static int s_clockSequence = RandomNumberGenerator.GetInt32(0, 0x4000);

        public static Guid GenerateTimeBasedGuid()
        {
            return GenerateTimeBasedGuid(DateTimeOffset.UtcNow);
        }

        public static Guid GenerateTimeBasedGuid(DateTimeOffset dateTime)
        {
            long ticks;
            int clockSequence;
            lock (s_lock)
            {
                ticks = (dateTime - GregorianCalendarStart).Ticks;
                // Two identifiers in the same interval (or a clock set back) get a new clock sequence.
                if (ticks <= s_lastTicks)
                    s_clockSequence = (s_clockSequence + 1) & 0x3FFF;
                s_lastTicks = ticks;
                clockSequence = s_clockSequence;
            }

            var timeLow = (uint)(ticks & 0xFFFFFFFF);
            var timeMid = (ushort)((ticks >> 32) & 0xFFFF);
            var timeHiAndVersion = (ushort)(((ticks >> 48) & 0x0FFF) | ((int)GuidVersion.TimeBased << 12));
            var clockSeqHiAndReserved = (byte)(((clockSequence >> 8) & 0x3F) | 0x80);
            var clockSeqLow = (byte)(clockSequence & 0xFF);

            return new Guid(timeLow, timeMid, timeHiAndVersion, clockSeqHiAndReserved, clockSeqLow,
                s_node[0], s_node[1], s_node[2], s_node[3], s_node[4], s_node[5]);
        }

        private static byte[] CreateNode()
        {
            var node = RandomNumberGenerator.GetBytes(6);
            node[0] |= 0x01;
            return node;
        }
    }
}
