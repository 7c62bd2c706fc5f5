/*
 * Converts between byte arrays and hexadecimal text of the form used for SQL image literals, and
 * builds a Bitmap from such text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;

namespace Allabex.Smev.Utils.Utils
{
    public class SqlByteArray
    {
        /// <summary>
        /// Each byte becomes two uppercase digits with no 0x prefix, so {0x0A, 0xFF} gives 0AFF.
        /// </summary>
        public static string ByteArrayToSqlImg(byte[] byteArray)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in byteArray)
                sb.Append(b.ToString("X02"));
            return sb.ToString();
        }

        public static Bitmap ImageFromSqlString(string sqlImgStr)
        {
            return new Bitmap(new MemoryStream(SqlImgToByteArray(sqlImgStr)));
        }

        /// <summary>
        /// Unlike SqlImgToByteArray, this does not handle a 0x prefix specially. An odd length
        /// makes Substring throw on the last digit, and a non-hex pair throws FormatException.
        /// </summary>
        public static byte[] StringToByteArray(string hex)
        {
            return Enumerable.Range(0, hex.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                             .ToArray();
        }

        /// <summary>
        /// A leading "0x" prefix is dropped if present. The rest is decoded
        /// pairwise, and a trailing odd digit is ignored.
        /// </summary>
        public static byte[] SqlImgToByteArray(string sqlImgStr)
        {
            var reader = new StringReader(sqlImgStr);
            if (sqlImgStr.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                reader.Read();
                reader.Read();
            }
            string str = reader.ReadToEnd();
            var tetrad = new byte[str.Length / 2];
            for (int i = 0; i < tetrad.Length; i++)
            {
                // The first digit of each pair fills the high four bits. CalcTetrad maps any
                // non-hex character to 0, so G1 decodes to 0x01 instead of failing.
                tetrad[i] = (byte)(CalcTetrad(str[i << 1]) << 4);
                tetrad[i] |= (byte)(CalcTetrad(str[(i << 1) + 1]) & 0x0F);
            }
            var tetradList = new List<byte>(tetrad);

            return tetradList.ToArray();
        }

        private static byte CalcTetrad(char c)
        {
            if (c >= '0' && c <= '9') return (byte)(c - '0');
            if (c >= 'a' && c <= 'f') return (byte)(c - 'a' + 10);
            if (c >= 'A' && c <= 'F') return (byte)(c - 'A' + 10);
            return 0x0;
        }
    }
}
