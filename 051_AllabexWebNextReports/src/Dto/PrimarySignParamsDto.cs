namespace Allabex.WebNext.Reports.Dto
{
    public class PrimarySignParamsDto
    {
        /// <summary>
        /// Nullable, so an absent value stays null and differs from an explicit false.
        /// </summary>
        public bool? IsSign;       // признак использования подписи
        public string CertSN; // серийный номер сертификата, используемый для подписи
    }
}
