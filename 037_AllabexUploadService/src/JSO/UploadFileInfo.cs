/*
 * Holds descriptive data about one uploaded file as plain get/set properties over private fields,
 * with no validation or logic: its name, version, checksum, attributes, size, three timestamps and
 * a completion flag.
 */
using System;

namespace Allabex.UploadService.JSO
{
    /// <summary>
    /// With this attribute, runtime serialization records the private fields by name, so renaming
    /// or retyping them changes the serialized form.
    /// </summary>
    [Serializable]
    public class UploadFileInfo
    {
        private string _strFileName;
        private string _strVersion;
        private string _strChecksum;
        private string _strAttributes;
        private long _lngSize;
        private DateTime _dtCreationTime;
        private DateTime _dtLastWriteTime;
        private DateTime _dtLastAccessTime;
        private bool _blnLoadCompleted;

        /// <summary>
        /// Leaves every field at its default until a caller or deserializer sets it: the strings
        /// null, Size zero, the three times DateTime.MinValue and LoadCompleted false.
        /// </summary>
        public UploadFileInfo()
        { }

        public string FileName
        {
            get
            {
                return _strFileName;
            }
            set
            {
                _strFileName = value;
            }
        }

        public string Version
        {
            get
            {
                return _strVersion;
            }
            set
            {
                _strVersion = value;
            }
        }
        public string Checksum
        {
            get
            {
                return _strChecksum;
            }
            set
            {
                _strChecksum = value;
            }
        }

        public string Attributes
        {
            get
            {
                return _strAttributes;
            }
            set
            {
                _strAttributes = value;
            }
        }

        /// <summary>
        /// Any long is accepted, including zero or negative, and nothing here ties it to the actual
        /// file length.
        /// </summary>
        public long Size
        {
            get
            {
                return _lngSize;
            }
            set
            {
                _lngSize = value;
            }
        }

        /// <summary>
        /// The timestamps are stored exactly as given, with no conversion of their DateTimeKind.
        /// </summary>
        public DateTime CreationTime
        {
            get
            {
                return _dtCreationTime;
            }
            set
            {
                _dtCreationTime = value;
            }
        }

        public DateTime LastWriteTime
        {
            get
            {
                return _dtLastWriteTime;
            }
            set
            {
                _dtLastWriteTime = value;
            }
        }

        public DateTime LastAccessTime
        {
            get
            {
                return _dtLastAccessTime;
            }
            set
            {
                _dtLastAccessTime = value;
            }
        }

        /// <summary>
        /// This class only stores the flag and never sets it itself.
        /// </summary>
        public bool LoadCompleted
        {
            get
            {
                return _blnLoadCompleted;
            }
            set
            {
                _blnLoadCompleted = value;
            }
        }
    }
}
