using System;
using System.IO;

namespace Allabex.WCF.UploadService.Common
{
    /// <summary>
    /// The small preview image of an uploaded file: its name and the image bytes, kept beside the
    /// file with the thumbnail extension.
    /// </summary>
    [Serializable]
    public class Thumbnail
    {
        public Thumbnail(string fileName, byte[] content)
        {
            FileName = fileName;
            Content = content;
        }

        public string FileName { get; set; }
        public byte[] Content { get; set; }

        public void SaveToFile(string filePath)
        {
            File.WriteAllBytes(filePath, Content);
        }

        public static Thumbnail LoadFromFile(string filePath)
        {
            return new Thumbnail(Path.GetFileName(filePath), File.ReadAllBytes(filePath));
        }
    }
}
