using System;

namespace Allabex.Core.DomainModels
{
    /// <summary>
    /// Progress of a primary service's work (loading files, saving, xml import), sent as the user
    /// state of its progress events: the step it is at, the speed and the file being loaded.
    /// </summary>
    [Serializable]
    public class PrimaryServiceProgressInfo
    {
        /// <summary>
        /// The steps of the work a progress event tells of.
        /// </summary>
        public enum Actions
        {
            None,
            Speed,
            InProcess,
            SaveStart,
            SaveFinish,
            XmlImportStart,
            XmlImportFinish,
            XmlImportFinish_WithSend
        }

        /// <summary>
        /// Progress of the loading of one file: percent done, speed in kb/s, the file and its size in bytes.
        /// </summary>
        [Serializable]
        public class FileProgress
        {
            public int Percent { get; set; }

            public double Speed { get; set; }

            public string FileName { get; set; }

            public long FileSize { get; set; }
        }

        public Actions Action { get; set; }

        /// <summary>
        /// Speed of the work (kb/s), told by the Speed step.
        /// </summary>
        public double Speed { get; set; }

        /// <summary>
        /// The file being loaded, told by the InProcess step.
        /// </summary>
        public FileProgress CurrentProgress { get; set; }
    }
}
