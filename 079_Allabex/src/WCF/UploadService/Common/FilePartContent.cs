/*
 * Carries one piece of a file in transit: its name, the BeginByte to EndByte range, the Zipped and
 * IsFinal flags and the raw bytes. ToString returns only the name.
 */
using System;

namespace Allabex.WCF.UploadService.Common
{
    [Serializable]
    public class FilePartContent
    {
        public FilePartContent()
        {

        }

        public string FileName { get; set; }
        public long BeginByte { get; set; }
        public long EndByte { get; set; }
        public bool Zipped { get; set; }
        public byte[] Content { get; set; }
        public bool IsFinal { get; set; }

        public override string ToString()
        {
            return FileName;
        }
    }
}
