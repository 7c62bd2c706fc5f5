using System;
using System.Runtime.Serialization;

namespace Allabex.WCF.UpdateService.Common
{
    /// <summary>
    /// An update of the older model sent as one package: the zipped files, the update they belong
    /// to and the ClickOnce application manifest, when the application has one.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://updates.example")]
    public class Update
    {
        /// <summary>
        /// The subfolder of a ClickOnce application that holds its versions.
        /// </summary>
        public static readonly string defaultApplicationUpdatesDir = CommonConstants.ClickOnceApplicationUpdatesDir;

        [DataMember]
        public UpdateInfo UpdateInfo { get; set; }

        [DataMember]
        public byte[] ZipFiles { get; set; }

        [DataMember]
        public string AppManifestFileName { get; set; }

        [DataMember]
        public byte[] AppManifestFile { get; set; }
    }
}
