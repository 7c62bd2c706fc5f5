using System;

namespace Allabex.SMU.Utils.Utils
{
    /// <summary>
    /// Утилиты для работы в 16-ричном представлении последовательностью байт.
    /// </summary>
    public static class HexUtils
    {
        /// <summary>
        /// Преобразование массива байт в 16-ричное представление
        /// </summary>
        /// <param name="bytes">Массив байт.</param>
        /// <returns>Последовательность бит в формате 16-ричной строки.</returns>
        public static string ToHexString(this byte[] bytes)
        {
            // Both null and an empty array give an empty string.
            if (bytes == null || bytes.Length == 0)
                return string.Empty;
            char[] destination = new char[bytes.Length*2];
            for (int i = 0; i < bytes.Length; i++)
            {
                var num = (byte) (bytes[i] >> 4);
                // Digits 0-9 map to '0'-'9' (0x30 onward) and 10-15 map to 'A'-'F' (55 + 10 = 65).
                // The output is always upper case, e.g. {0x1F} gives "1F".
                destination[i*2] = (char) ((num > 9) ? (num + 55) : (num + 0x30));
                num = (byte) (bytes[i] & 15);
                destination[i*2 + 1] = (char) ((num > 9) ? (num + 55) : (num + 0x30));
            }
            return new string(destination);
        }

        /// <summary>
        /// Преобразует последовательность между каждой парой шестнадцатеричных 
        /// цифр в массив байтов, эквивалентный этой последовательности.
        /// </summary>
        /// <param name="hexString">Шестнадцатеричная строка.</param>
        /// <returns>Массив байт.</returns>
        public static byte[] HexStringToByteArray(this String hexString)
        {
            // Null or empty input gives null, not an empty array.
            if (String.IsNullOrEmpty(hexString))
            {
                return null;
            }
            // Every byte needs two characters, so an odd length is rejected.
            if (hexString.Length%2 != 0)
            {
                throw new ArgumentException("Неверная шестнадцатеричная строка", "hexString");
            }
            var bytes = new byte[hexString.Length/2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = (byte) ((GetHexVal(hexString[i*2]) << 4) + ((GetHexVal(hexString[(i*2) + 1]) & 15)));
            }
            return bytes;
        }

        private static int GetHexVal(char hex)
        {
            byte num = (byte) hex;
            // Characters below 58 ('0'-'9') subtract 48; the rest subtract 55, so 'A' gives 10.
            return (num - ((num < 58) ? 48 : 55));
        }

    }
}
