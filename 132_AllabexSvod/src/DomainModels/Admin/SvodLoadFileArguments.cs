using System.IO;
using Allabex.Svod.Utils.Enums;

namespace Allabex.Svod.DomainModels.Admin
{
    /// <summary>
    /// A file to load from where the application keeps it to the client: the file, what it belongs
    /// to, where it is stored and where (a path or a stream) it is saved to.
    /// </summary>
    public class SvodLoadFileArguments
    {
        public SvodLoadFileArguments()
        {
        }

        public SvodLoadFileArguments(int fileLink)
        {
            FileLink = fileLink;
        }

        /// <summary>Link of the file.</summary>
        public int FileLink { get; set; }

        /// <summary>Name of the file.</summary>
        public string FileName { get; set; }

        /// <summary>Link of the saved form the file belongs to.</summary>
        public int SavedFormLink { get; set; }

        /// <summary>Link of the user who loads the file.</summary>
        public int UserLink { get; set; }

        /// <summary>What the file belongs to.</summary>
        public SvodFileParentType ParentType { get; set; }

        /// <summary>Where the content of the file is stored.</summary>
        public SvodFilesStorageType StorageType { get; set; }

        /// <summary>Path of the file in its storage when it is not found by its link.</summary>
        public string AlternativePath { get; set; }

        /// <summary>Path on the client the file is saved to.</summary>
        public string PathToSave { get; set; }

        /// <summary>Stream the file is written to instead of <see cref="PathToSave"/>.</summary>
        public Stream OutputStream { get; set; }
    }
}
