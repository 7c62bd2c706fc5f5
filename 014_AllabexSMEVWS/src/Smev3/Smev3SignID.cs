namespace Allabex.SMEV.WS.Smev3
{
    /// <summary>
    /// Identifiers that mark which party applied a signature.
    /// </summary>
    public static class Smev3SignID
    {
        public const string PERSONAL_SIGNATURE = "PERSONAL_SIGNATURE"; // Личная подпись 

        public const string SIGNED_BY_CONSUMER = "SIGNED_BY_CONSUMER"; // Подписано ИС «Потребителя»

        public const string SIGNED_BY_CALLER = "SIGNED_BY_CALLER"; // Подписано вызывающей стороной (ИС, опубликовавшей запрос)

        public const string SIGNED_BY_PROVIDER = "SIGNED_BY_PROVIDER"; // Подписано ИС «Поставщика»

        public const string SIGNED_BY_SMEV = "SIGNED_BY_SMEV"; // Подписано СМЭВ

    }
}
