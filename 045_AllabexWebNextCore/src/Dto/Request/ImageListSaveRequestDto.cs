using Allabex.Core.Collections;
using Allabex.Core.WebNext.Dto;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// A file to be saved as a row of a document's attached files: the document's object and link,
    /// the file's description and the parameters of the calling document.
    /// </summary>
    public class ImageListSaveRequestDto
    {
        public string objCode { get; set; }

        public long docLink { get; set; }

        public FilesDescription fileDesc { get; set; }

        public SerializableStringDictionary objectParameters { get; set; }
    }
}
