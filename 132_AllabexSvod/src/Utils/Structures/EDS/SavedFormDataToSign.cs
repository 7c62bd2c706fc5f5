using Allabex.Svod.Utils.Enums;

namespace Allabex.Svod.Utils.Structures.EDS
{
    /// <summary>
    /// Data of a saved form to sign: the text signed inline (schema CmsXml) or the file signed and its
    /// signature file, locally and as uploaded to the service of primary documents, with the
    /// certificate that signs.
    /// </summary>
    public class SavedFormDataToSign : IDataToSign
    {
        /// <summary>Text signed inline.</summary>
        public string DataToSign { get; set; }

        /// <summary>Signature schema of the reports.</summary>
        public ReportEdsSchema Schema { get; set; }

        /// <summary>Certificate that signs (its name, or "#" and its serial number).</summary>
        public string CertName { get; set; }

        /// <summary>The signature of <see cref="DataToSign"/>.</summary>
        public string Sign { get; set; }

        /// <summary>Local file signed.</summary>
        public string TxtFilePath { get; set; }

        /// <summary>Local signature file of <see cref="TxtFilePath"/>.</summary>
        public string TxtFileSignPath { get; set; }

        /// <summary>Path of <see cref="TxtFilePath"/> on the service it was uploaded to.</summary>
        public string TxtUploadFilePath { get; set; }

        /// <summary>Path of <see cref="TxtFileSignPath"/> on the service it was uploaded to.</summary>
        public string TxtUploadFileSignPath { get; set; }
    }
}
