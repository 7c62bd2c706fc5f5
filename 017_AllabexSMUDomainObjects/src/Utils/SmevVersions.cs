namespace Allabex.SMU.DomainObjects.Utils
{
    /// <summary>Хелпер версий</summary>
    public static class SmevVersions
    {
        /// <summary>Constant VER_2_4_5</summary>
        public const string VER_2_4_5 = "rev111111";

        /// <summary>Constant VER_2_5_6</summary>
        public const string VER_2_5_6 = "rev120315";

        /// <summary>Проверка, что это строка версии 3.х</summary>
        /// <param name="smevVersion">Строка версии</param>
        /// <returns>
        /// 	<c>true</c> if [is smev3] [the specified smev version]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsSmev3(this string smevVersion)
        {
            // Null throws NullReferenceException. The revision constants begin with "rev", so they
            // never count as version 3.
            return smevVersion.StartsWith("3");
        }

        /// <summary>Обрезка версии до подверсии</summary>
        /// <param name="smevVersion">Строка версии</param>
        /// <returns>Версия без "3."</returns>
        public static string SubVersion(this string smevVersion)
        {
            if (!smevVersion.IsSmev3())
                return smevVersion;

            // Drops the first two characters, for example "3.1" gives "1". A bare "3" throws
            // ArgumentOutOfRangeException.
            return smevVersion.Substring(2, smevVersion.Length - 2);
        }
    }
}
