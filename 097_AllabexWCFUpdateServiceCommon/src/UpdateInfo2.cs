using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace Allabex.WCF.UpdateService.Common
{
    /// <summary>
    /// A version of an application with the items (files and folders) of its version folder.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://updates.example")]
    public class UpdateInfo2
    {
        public UpdateInfo2()
        {
            Items = new List<UpdateItemInfo>();
        }

        [DataMember]
        public string AppName { get; set; }

        [DataMember]
        public Version Version { get; set; }

        [DataMember]
        public string VersionDir { get; set; }

        [DataMember]
        public bool Exists { get; set; }

        [DataMember]
        public List<UpdateItemInfo> Items { get; set; }

        /// <summary>
        /// The update of a version folder ("Updates/App/1.2.0.5"): the application is the parent
        /// folder, the version the folder's name, the items its content.
        /// </summary>
        public static UpdateInfo2 CreateFromDir(string versionDir)
        {
            var dir = new DirectoryInfo(versionDir);
            var result = new UpdateInfo2
            {
                AppName = dir.Parent != null ? dir.Parent.Name : null,
                VersionDir = dir.Name,
                Exists = dir.Exists,
                Items = UpdateUtils.ScanUpdateDir(dir.FullName)
            };
            string version;
            if (UpdateUtils.TryParseVersionFromString(dir.Name, out version, true))
                result.Version = new Version(version);
            return result;
        }
    }
}
