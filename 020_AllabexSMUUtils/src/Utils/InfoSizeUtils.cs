using System;

namespace Allabex.SMU.Utils.Utils
{
    /// <summary>
    /// Размер информации согласно одному из система едениц измерения размеров информации.
    /// </summary>
    public static class InfoSizeUtils
    {
        // Тысяча.
        private const int POWERS_1000 = 1000;

        // 1024 байт.
        private const int POWERS_1024 = 1024;

        /// <summary>
        /// Наименования единиц измерения информации.
        /// </summary>
        private static readonly string[] NAMES_GOST_SI = {"ЙБ", "ЗБ", "ЭБ", "ПБ", "ТБ", "ГБ", "МБ", "КБ", "Б"};

        /// <summary>
        /// Наименования единиц измерения информации IEC.
        /// </summary>
        private static readonly string[] NAMES_IEC = { "ЙиБ", "ЗиБ", "ЭиБ", "ПиБ", "ТиБ", "ГиБ", "МиБ", "КиБ", "Б" };

        /// <summary>
        /// Преобразование размера информации из числового вида в строковый в единицах ГОСТ, без точного размера.
        /// </summary>
        public static string GetSizeStr(long infoSize)
        {
            return GetSizeStr(infoSize, InfoSizeStandart.GOST, false);
        }

        /// <summary>
        /// Преобразование размера информации из числового вида в строковый,
        /// в одной из стандартизированных единиц измерения.
        /// </summary>
        /// <param name="infoSize">Размер информации.</param>
        /// <param name="standart">Стандарт единицы измерения информации.</param>
        /// <param name="addExactSize">Добавить в выходную строку точный размер информации в байтах.</param>
        /// <returns>Размер информации в выбранной единице измерения.</returns>
        public static string GetSizeStr(long infoSize, InfoSizeStandart standart, bool addExactSize)
        {
            // GOST uses the same unit names as SI but with a base of 1024.
            int power;
            string[] powersName;
            switch (standart)
            {
                case InfoSizeStandart.GOST:
                    powersName = NAMES_GOST_SI;
                    power = POWERS_1024;
                    break;
                case InfoSizeStandart.SI:
                    powersName = NAMES_GOST_SI;
                    power = POWERS_1000;
                    break;
                case InfoSizeStandart.IEC:
                    powersName = NAMES_IEC;
                    power = POWERS_1024;
                    break;
                default:
                    throw new NotSupportedException(String.Format("Значение '{0}' не поддерживается.", standart));
            }
            var exactSize = addExactSize ? String.Format(" ({0} Байт)", infoSize) : String.Empty;
            // Starts at the largest unit: 9 names give power^8, then the loop divides by power for
            // each step down to 1 byte.
            var current = 1m;
            for (var i = 1; i < powersName.Length; i++)
            {
                current *= power;
            }
            foreach (var powerName in powersName)
            {
                // Picks the first unit that fits, e.g. 1536 in IEC gives 1536 / 1024 = 1.5 "КиБ".
                // The decimal separator depends on the current culture.
                if (infoSize >= current)
                {
                    return String.Format("{0:##.##} {1}{2}", infoSize / current, powerName, exactSize);
                }
                current /= power;
            }
            // Reached only for values below 1, that is zero or negative sizes.
            return "0 Байт";
        }
    }
}
