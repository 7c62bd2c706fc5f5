namespace Allabex.WebNext.FileArchive.Dto
{
    /// <summary>
    /// Identifies a card by its own link and the folder it sits in.
    /// </summary>
    public class EcardRequestDto
    {
        /// <summary>
        /// Ид фолдера
        /// </summary>
        public int folderLink;
        /// <summary>
        /// Ид ecard
        /// </summary>
        public int ecardLink;
    }
}
