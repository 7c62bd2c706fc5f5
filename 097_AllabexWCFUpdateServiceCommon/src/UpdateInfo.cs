using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Allabex.WCF.UpdateService.Common
{
    /// <summary>
    /// A version of an application in the older update model: its folder, version and files.
    /// Updates sort by version.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://updates.example")]
    public class UpdateInfo : IComparable
    {
        [DataMember]
        public string AppName { get; set; }

        [DataMember]
        public Version Version { get; set; }

        [DataMember]
        public string VersionDir { get; set; }

        [DataMember]
        public bool Exists { get; set; }

        [DataMember]
        public List<UpdateFileInfo> UpdateFileInfoList { get; set; }

        /// <summary>
        /// Takes the version from the version folder's name ("1.2.3.4" or "v1.2"); false when the
        /// name holds none.
        /// </summary>
        public bool TryGetVersionFromVersionDir()
        {
            string version;
            if (!UpdateUtils.TryParseVersionFromString(VersionDir, out version, true))
                return false;
            Version = new Version(version);
            return true;
        }

        public int CompareTo(object obj)
        {
            var other = (UpdateInfo)obj;
            if (Version == null)
                return other.Version == null ? 0 : -1;
            return Version.CompareTo(other.Version);
        }

        public override string ToString()
        {
            return string.Format("{0} {1}", AppName, Version);
        }
    }
}
