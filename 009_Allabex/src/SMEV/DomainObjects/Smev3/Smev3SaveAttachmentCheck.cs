namespace Allabex.SMEV.DomainObjects.Smev3
{
    /// <summary>
    /// Result of comparing the hash the database stored for a saved attachment with the hash of
    /// the attachment itself.
    /// </summary>
    [Serializable]
    public class Smev3SaveAttachmentCheck
    {
        /// <summary>
        /// Hash algorithm the database used ("SHA1" or "SHA512").
        /// </summary>
        public string HashType { get; set; }

        public byte[] HashStoredData { get; set; }

        public byte[] HashAttachment { get; set; }

        public Smev3SaveAttachmentCheckResult Result { get; set; }

        public string HashStoredDataHex => HashStoredData == null ? null : Convert.ToHexString(HashStoredData);

        public string HashAttachmentHex => HashAttachment == null ? null : Convert.ToHexString(HashAttachment);

        /// <summary>
        /// Text of the result for the log.
        /// </summary>
        public string ResultMessage
        {
            get
            {
                switch (Result)
                {
                    case Smev3SaveAttachmentCheckResult.NoCheck:
                        return "Контроль не выполнялся";
                    case Smev3SaveAttachmentCheckResult.Success:
                        return "Хеш совпадает";
                    case Smev3SaveAttachmentCheckResult.HashesNoMatch:
                        return "Хеш не совпадает";
                    case Smev3SaveAttachmentCheckResult.UnknownHashType:
                        return $"Неизвестный тип хеша \"{HashType}\"";
                    case Smev3SaveAttachmentCheckResult.NoHashStoredData:
                        return "Хеш в БД не заполнен";
                    default:
                        return Result.ToString();
                }
            }
        }
    }
}
