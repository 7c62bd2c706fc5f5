namespace NalogFiasService
{
    /// <summary>
    /// One published version of the registry, as the tax service's update service describes it:
    /// its number, its text and the download addresses of its archives (empty where none).
    /// </summary>
    public class DownloadFileInfo
    {
        public int VersionId { get; set; }

        public string TextVersion { get; set; }

        public string FiasCompleteXmlUrl { get; set; }

        public string FiasDeltaXmlUrl { get; set; }

        public string GarXMLFullURL { get; set; }

        public string GarXMLDeltaURL { get; set; }
    }
}
